// Stand-in for Unity's engine (UnityEngine): Animator. Animates nothing; keeps and logs the state asked for.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;

        /// <summary>The state last given to Play (not a Unity member).</summary>
        public string lastState { get; private set; }

        public void Play(string stateName)
        {
            lastState = stateName;
            Debug.Log("animator " + name + " " + stateName);
        }
    }
}
