// Stand-in for Unity's UnityEngine.ParticleSystem: holds its settings, emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public Color startColor = Color.white;
        public float startSize = 1f;

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
