/*
 * Ties MamonSword's clips to movement and to its swing AI. Starting a move loops the attack clip,
 * and stopping loops idle. A preview-attack event plays a one-shot warning, and its completion
 * sets the AI's CanAttack. Update is empty, so only these events change the animation.
 */
using Brivenex.AC.AI;
using Spine;
using System;
using System.Collections.Generic;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class MamonSwordSpineAnimController : CharSpineAnimController
    {
        /// <summary>
        /// The clip name is paired with the value 6, and SetAnimation receives the two together.
        /// </summary>
        private static readonly KeyValuePair<string, int> WarningAnimation = new KeyValuePair<string, int>("Warning", 6);
        private EnemySwingAI swingAi;
        protected override void Start()
        {
            base.Start();
            MoveService.OnBeginMoved += (o, e) =>
            {
                SetAnimationName(AttackAnimationName, true, 1);
            };
            MoveService.OnEndMoved += (o, e) =>
            {
                SetAnimationName(IdleAnimationName, true, 1);
            };
            // EnemySwingAI is fetched from the locator without being registered here.
            swingAi = CharBasic.ServiceLocator.GetInstance<EnemySwingAI>();
            swingAi.OnPreviewAttack += SwingAi_OnPreviewAttack;
        }

        private void SwingAi_OnPreviewAttack(object sender, System.EventArgs e)
        {
            var track = SetAnimation(WarningAnimation, false, false, false);
            track.Complete += Track_Complete;
        }

        void Track_Complete(AnimationState state, int trackIndex, int loopCount)
        {
            // The swing is allowed only once the warning clip has finished.
            swingAi.CanAttack = true;
        }

        protected override void Update()
        {
        }
    }
}
