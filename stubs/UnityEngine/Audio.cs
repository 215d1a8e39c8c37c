// Stand-in for Unity's audio (AudioBehaviour, AudioSource, AudioClip): a source holds its settings and plays nothing.
namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioSource : AudioBehaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }
}
