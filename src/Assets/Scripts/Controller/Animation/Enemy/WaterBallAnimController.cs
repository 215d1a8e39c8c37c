/*
 * Switches a water ball's clips on events from the LeviathanController above it. Its
 * ready-main-state event plays Ready once, and its ready-main-attack event loops idle.
 */
using Brivenex.AC.Controller.Boss;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class WaterBallAnimController : CharSpineAnimController
    {
        private const string RedayAnimationName = "Ready";
        private LeviathanController _leviathanController;

        protected override void Start()
        {
            base.Start();
            _leviathanController = GetComponentInParent<LeviathanController>();
            _leviathanController.OnReadyMainStateed += (s, t) =>
            {
                SetAnimationName(RedayAnimationName, false, 2);
            };
            _leviathanController.OnReadyMainAttackeed += (s, t) =>
            {
                SetAnimationName(IdleAnimationName, true, 1);
            };

        }

        /// <summary>
        /// Empty override, so the base preview-destroy handling does not run for the water ball.
        /// </summary>
        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {

        }
    }
}
