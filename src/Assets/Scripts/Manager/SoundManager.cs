/*
 * Plays audio clips chosen by name from the inspector-filled ClipSet. Start plays SoundName once
 * when IsCanPlaySound is set. PlaySound routes audio through one child GameObject kept in
 * _curCilp, adding an AudioSource set to the loop flag and SoundVolume. UIPlaySound passes the
 * clip to a UIPlaySound component instead. Both lookups store their match in CurrentCilp, so a
 * name with no match reuses the last clip found, which is null before any match.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ABrivenex.AC.Manager
{
    public class SoundManager : MonoBehaviour
    {
        public AudioClip CurrentCilp;

        private GameObject _curCilp;

        public bool IsCanPlaySound;

        public string SoundName;

        public bool Isloop;

        public float SoundVolume = 1;

        public List<AudioClip> ClipSet = new List<AudioClip>();

        private void Start()
        {
            if (IsCanPlaySound && !string.IsNullOrEmpty(SoundName))
            {
                PlaySound(SoundName, Isloop);
            }
        }

        public void UIPlaySound(string SoundName, bool isLoop, UIPlaySound uiPlaySound)
        {
            if (ClipSet.Count > 0)
            {
                // Every clip is checked without breaking, so with duplicate names the last one
                // wins.
                foreach (AudioClip clip in ClipSet)
                {
                    if (clip.name == SoundName)
                    {
                        CurrentCilp = clip;
                    }
                }
                uiPlaySound.audioClip = CurrentCilp;
                uiPlaySound.volume = SoundVolume;
                uiPlaySound.Play();
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        /// <param name="SoundName">音效名称</param>
        /// <param name="isLoop">是否重复播放</param>
        public void PlaySound(string SoundName, bool isLoop)
        {
            if (IsPlaySound(SoundName) && isLoop)
            {
                return;
            }

            StopAllPlaySound();

            AudioClip audioClip = LoadSoundName(SoundName);
            // Created once, named after the first clip played. Later calls reuse it, re-parent it
            // to this object and move it to this object's position.
            if (_curCilp == null)
            {
                _curCilp = new GameObject("AudioSound:" + audioClip.name);
            }

            _curCilp.transform.parent = transform;
            _curCilp.transform.position = transform.position;
            var source = _curCilp.AddComponent<AudioSource>();
            source.clip = audioClip;
            source.loop = isLoop;
            source.volume = SoundVolume;
            source.playOnAwake = false;
            source.Play();
        }

        private AudioClip LoadSoundName(string clipName)
        {
            // As in UIPlaySound, the last matching clip wins, and no match returns the earlier
            // CurrentCilp.
            foreach (AudioClip clip in ClipSet)
            {
                if (clip.name == clipName)
                {
                    CurrentCilp = clip;
                }
            }
            return CurrentCilp;
        }

        public bool IsPlaySound(string SoundName)
        {
            return true;
        }

        //停止播放所有音效
        public void StopAllPlaySound()
        {
        }
    }
}
