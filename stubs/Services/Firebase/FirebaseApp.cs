// Stand-in for the Firebase app (Firebase.FirebaseApp): creating it only logs.
using UnityEngine;

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp Create()
        {
            Debug.Log("Firebase: app created");
            return new FirebaseApp();
        }
    }
}
