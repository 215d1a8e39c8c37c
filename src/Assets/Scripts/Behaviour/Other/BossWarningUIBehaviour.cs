/*
 * Plays a one-shot Spine "Open" animation on this object's SkeletonAnimation and deactivates the
 * object when it finishes. The skin comes from the scene manager's current group boss level, or
 * from CustomSkin when IsCustomSkin is set. Awake can force the custom skin from a scene-manager
 * flag, and Start reads that choice.
 */
using Brivenex.AC.Manager;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other
{
    public class BossWarningUIBehaviour : MonoBehaviour
    {
        private const string AnimationName = "Open";

        private SkeletonAnimation _skeleton;

        public bool IsCustomSkin;

        public string CustomSkin = "Prophet";
        void Awake()
        {
            _skeleton = GetComponent<SkeletonAnimation>();
            // This runs in Awake so that the forced skin is settled before Start picks one, and it
            // overrides any Inspector values.
            if (SceneManager.Instance.bCustomBossWarning)
            {
                IsCustomSkin = true;
                CustomSkin = "Prophet";
            }
        }

        void Start()
        {
            if (_skeleton != null)
            {
                if (!IsCustomSkin)
                {
                    _skeleton.skeleton.SetSkin(SceneManager.Instance.CurrentGroupBossLevel);
                }
                else
                {
                    _skeleton.skeleton.SetSkin(CustomSkin);
                }
                
                // The animation plays on track 0 without looping, so Complete fires once after a
                // single play.
                var track = _skeleton.state.SetAnimation(0, AnimationName, false);
                if (track != null)
                {
                    track.Complete += Track_Complete;
                }
            }
        }

        /// <summary>
        /// When the animation completes, the whole warning object is turned off.
        /// </summary>
        void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            gameObject.SetActive(false);
        }
    }
}
