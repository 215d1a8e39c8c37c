/*
 * Plays the Mammon boss's CallUp animation each time its controller raises OnCallUped, and reports
 * two moments of that animation back to the same controller. A keyed CallUp event inside the clip
 * asks the controller to create the summoned prefab. The end of the clip tells the controller that
 * ranged attack may go on. The controller is looked up among the parents in Start, and call-ups
 * are only heard after that.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation.Enemy;
using Brivenex.AC.Controller.Boss;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 冥王动画控制器
    /// </summary>
    public class MammonSpineAnimController : EnemySpineAnimController
    {
        /// <summary>
        /// 冥王释放召唤
        /// </summary>
        protected const string CallUpAnimationName = "CallUp";

        /// <summary>
        /// 冥王释放召唤动画
        /// </summary>
        protected static readonly KeyValuePair<string, int> CallUpAnimation = new KeyValuePair<string, int>(CallUpAnimationName, 6);

        /// <summary>
        /// Mammon角色控制器
        /// </summary>
        private MammonController _mammonController;

        protected override void Start()
        {
            base.Start();

            _mammonController = GetComponentInParent<MammonController>();

            // Each call-up hooks fresh handlers onto its own TrackEntry, so they apply only to
            // that one play of the clip.
            _mammonController.OnCallUped += (s, t) =>
            {        
                //播放播发
                Spine.TrackEntry attackTrack = SetAnimation(CallUpAnimation, false);
                // If no entry is returned, neither the prefab request nor the ranged-attack signal
                // is sent for this call-up.
                if (attackTrack != null)
                {
                    attackTrack.Event += Track_Event;
                    attackTrack.Complete += Track_Complete;
                }
            };
        }

        /// <summary>
        /// 动画播放Event事件
        /// </summary>
        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // The event's string form is compared with the animation name, so the keyed event in
            // the clip must carry exactly that name.
            if (e.ToString() == CallUpAnimationName)
            {
                //生成召唤预制体
                _mammonController.OnGenateCallUpPrefabedEvent();
            }
        }

        /// <summary>
        /// 动画播放完成事件
        /// </summary>
        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {         
            _mammonController.OnCanRangedAttackedEvent();          
        }     
    }
}
