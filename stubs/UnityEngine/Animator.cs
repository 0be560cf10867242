// Stand-in for Unity's engine (UnityEngine): Animator. Animates nothing; logs the state asked for.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
            Debug.Log("animator " + name + " " + stateName);
        }
    }
}
