// Stand-in for Unity's UnityEngine.ParticleSystem: holds its settings, emits nothing. While it plays, its particles
// reach the colliders within startSize of its object: each frame the host sends OnParticleCollision(the collider's
// object) to the particle system's scripts, as Unity's collision module with collision messages does.
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public Color startColor = Color.white;
        public float startSize = 1f;
        internal bool Playing = true;

        public void Play()
        {
            Playing = true;
        }

        public void Stop()
        {
            Playing = false;
        }
    }

    public static partial class EngineHost
    {
        private static void ParticleCollisions()
        {
            foreach (ParticleSystem particle in FindObjects(typeof(ParticleSystem), false))
            {
                if (!particle.Playing)
                {
                    continue;
                }
                foreach (var other in Physics.OverlapSphere(particle.transform.position, particle.startSize))
                {
                    foreach (var mono in particle.Owner.Components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (other.Owner != particle.Owner && !mono.Destroyed && !other.Destroyed)
                        {
                            CallMessage(mono, "OnParticleCollision", other.gameObject);
                        }
                    }
                }
            }
        }
    }
}
