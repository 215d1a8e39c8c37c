/*
 * Plays sound clips from the Resources folder under Sound on a target object, reusing or adding
 * one AudioSource there.
 */
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 在物体上播放Resources/Sound下的音效
    /// </summary>
    public class MainSoundManager
    {
        private const string SoundPath = "Sound/";

        private static readonly MainSoundManager _instance = new MainSoundManager();

        private MainSoundManager()
        {
        }

        public static MainSoundManager Instance
        {
            get { return _instance; }
        }

        public void PlaySound(string soundName, Transform target, bool isLoop = false)
        {
            // One AudioSource per object is reused, so a new sound replaces whatever clip that
            // object was playing.
            var source = target.GetComponent<AudioSource>();
            if (source == null)
            {
                source = target.gameObject.AddComponent<AudioSource>();
            }
            // Resources.Load returns null for an unknown name, leaving the source without a clip.
            source.clip = Resources.Load<AudioClip>(SoundPath + soundName);
            source.loop = isLoop;
            source.Play();
        }
    }
}
