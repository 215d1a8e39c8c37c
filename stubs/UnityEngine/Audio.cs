// Stand-in for Unity's audio (AudioBehaviour, AudioSource, AudioClip): a source holds its settings; Play is a log line naming the clip.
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
            Debug.Log(string.Format("AudioSource: play {0} on {1}", clip == null ? "nothing" : clip.name, name));
        }
    }

    public class AudioClip : Object
    {
    }
}
