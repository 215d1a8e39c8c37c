/*
 * Refills a DrainSoulBehaviour once per level when its soul runs out, playing an attack clip as it
 * does so. UseSoul runs at Start, on the soul's OnSoulUseUp event and on each scene load. It acts
 * only if the soul is at or below 0.01 and the current level is not yet in levelUsedList.
 */
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.Behaviour;
using System.Collections.Generic;

namespace Brivenex.AC.Prop
{
    public class ZhuaTaoFollow : MonoBehaviour
    {
        DrainSoulBehaviour _soul;
        SkeletonAnimation _skeleton;
        string _oldAnimName;
        List<string> levelUsedList = new List<string>();
        // Use this for initialization
        void Start()
        {
            _skeleton = GetComponent<SkeletonAnimation>();

            DontDestroyManager.Instance.Add(gameObject);

            _soul = FindObjectOfType<DrainSoulBehaviour>();
            if (_soul != null)
            {
                _soul.OnSoulUseUp += OnSoulUseUp;
            }
            SceneManager.Instance.OnSceneLevelLoaded += OnSoulUseUp;

            UseSoul();
        }

        void UseSoul()
        {
            if (_soul == null)
            {
                return;
            }

            if (_soul.CurrentSoul > 0.01f)
            {
                return;
            }

            string curLevel = SceneManager.Instance.GetCurrentLevel();

            // For example, a first depletion in level A refills the soul and records A; a second
            // depletion in A does nothing until another level is loaded.
            if (!levelUsedList.Contains(curLevel))
            {
                levelUsedList.Add(curLevel);
                _soul.CurrentSoul = _soul.MaxSoul;

                _oldAnimName = _skeleton.state.GetCurrent(0).Animation.Name;
                Spine.TrackEntry entry = _skeleton.state.SetAnimation(0, "Attack", true);
                // The looping clip is replaced by the saved animation when it first completes.
                entry.Complete += new Spine.AnimationState.CompleteDelegate(Track_Complete);
            }
        }

        void OnSoulUseUp(object sender, System.EventArgs e)
        {
            UseSoul();
        }

        void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _skeleton.state.SetAnimation(0, _oldAnimName, true);
        }
    }
}
