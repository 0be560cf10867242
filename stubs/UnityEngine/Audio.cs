// Stand-in for Unity's engine (UnityEngine): AudioSource. Plays nothing; Play logs
// "sound <object name>" and Stop "sound <object name> stopped" so a transcript shows which sound
// played and when it ended.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool paused;

        public bool isPlaying { get; private set; }
        public float volume { get; set; } = 1f;

        public void Play()
        {
            isPlaying = true;
            paused = false;
            Debug.Log("sound " + name);
        }

        public void Stop()
        {
            Debug.Log("sound " + name + " stopped");
            isPlaying = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                isPlaying = true;
                paused = false;
            }
        }
    }
}
