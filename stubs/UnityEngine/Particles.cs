// Stand-in for Unity's engine (UnityEngine): ParticleSystem. Emits nothing; keeps its start values.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public Color startColor { get; set; } = Color.white;
        public float startLifetime { get; set; } = 5f;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
