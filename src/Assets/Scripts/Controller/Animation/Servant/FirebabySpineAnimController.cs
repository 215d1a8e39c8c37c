/*
 * Drives the Spine animation of a servant that fights alongside its owner character. After a
 * one-frame delay it finds its own range combat service and the owner's. When its own service
 * previews a fire, it plays a directional Attack clip, then returns to the matching Idle loop when
 * that clip completes. The direction is taken from the owner's aim, not the servant's. Entering
 * combat turns off the _enable flag of the parent LittleRedRiddingFollowTagBehaviour, and leaving
 * combat turns it back on.
 */
using System.Collections;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Controller.Character;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Spine;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Servant
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public class FirebabySpineAnimController : MonoBehaviour
    {
        #region Fields
        private ServantController _servantCtrl;
        private IRangeCombatService _rangeCombat;
        private ICharBasicController _parentCharCtrl;
        private IRangeCombatService _parentRangeService;
        #endregion

        #region Members
        private SkeletonAnimation _skeleton;
        #endregion

        void Awake()
        {
            _skeleton = GetComponent<SkeletonAnimation>();

            _servantCtrl = GetComponentInParent<ServantController>();

        }

        void Start()
        {
            StartCoroutine(Initial());
        }

        private IEnumerator Initial()
        {
            // Yielding a value delays the lookups below by one frame, so they run after the Start
            // calls of the current frame.
            yield return 1;

            _rangeCombat = _servantCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
            _parentCharCtrl = _servantCtrl.ServiceLocator.GetInstance<ICharBasicController>();
            // The owner is reached through the servant's locator, and the owner's own locator
            // supplies the service whose AimDir chooses the clip direction.
            _parentRangeService = _parentCharCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
            _rangeCombat.OnPreviewFire += RangeCombatOnPreviewFire;

            _rangeCombat.OnEnterCombated += (es, ee) =>
            {
                var tagBehaviour = GetComponentInParent<LittleRedRiddingFollowTagBehaviour>();
                if (tagBehaviour != null)
                {
                    tagBehaviour._enable = false; 
                }
            };

            _rangeCombat.OnExitCombated += (es, ee) =>
            {
                var tagBehaviour = GetComponentInParent<LittleRedRiddingFollowTagBehaviour>();
                if (tagBehaviour != null)
                {
                    tagBehaviour._enable = true;
                }
            };

        }

        private void RangeCombatOnPreviewFire(object sender, System.EventArgs e)
        {
            // Example: if Vector3ToDir turns the owner's aim into Left, the clip is "Left_Attack".
            SetAnimationName(string.Format("{0}_{1}", ConverterHelper.Vector3ToDir(_parentRangeService.AimDir), "Attack"), false); 
        }

        protected virtual void SetAnimationName(string anim, bool loop)
        {
            //以anim对应的动画名添加该动画，若没有找到，则直接返回
            Spine.Animation animation = _skeleton.state.Data.SkeletonData.FindAnimation(anim);

            // A missing clip leaves the current animation running, so a direction without an
            // Attack clip simply skips the attack.
            if (animation == null)
            {
                return;
            }

            TrackEntry addTrack = _skeleton.state.SetAnimation(0, animation, loop);

            // The Idle direction is read again on completion, so the idle faces wherever the owner
            // is aiming by then.
            addTrack.Complete += delegate(Spine.AnimationState state, int trackIndex, int loopCount)
            {
                _skeleton.state.SetAnimation(0,
                    string.Format("{0}_{1}", ConverterHelper.Vector3ToDir(_parentRangeService.AimDir), "Idle"), true);
            };

        }
    }

}
