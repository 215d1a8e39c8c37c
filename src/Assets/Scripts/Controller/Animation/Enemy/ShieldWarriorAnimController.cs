/*
 * Chooses this enemy's Spine animation each frame from its movement state and facing direction,
 * and uses walk-track events to pause or resume movement through the parent's shared MoveConfig
 * speed. Once death starts, Update stops choosing animations.
 */
using Brivenex.AC.Behaviour.Config;
using Spine;
using System;

namespace Brivenex.AC.Controller.Animation.Enemy
{

	public class ShieldWarriorAnimController : CharSpineAnimController
    {
        private bool _isDead;
        private MoveConfig _moveConfig;
        /// <summary>
        /// Read in Start, before any Update can attach Track_Event, and restored on every walk
        /// event except Stop.
        /// </summary>
        private float _oriMoveSpeed;

        protected override void Start()
        {
            base.Start();
            _moveConfig = GetComponentInParent<MoveConfig>();
            _oriMoveSpeed = _moveConfig.Data.MoveSpeed;
        }

        protected override void Update()
        {
            if (_isDead)
                return;
            // With no move service, the enemy is treated as standing still and plays idle.
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimation(IdleAnimation, CharBasic.CurrentDir.ToString(), true, false, false);
            }
            else
            {
                var track = SetAnimation(WalkAnimation, CharBasic.CurrentDir.ToString(), true, false, false);
                if (track != null)
                    track.Event += Track_Event;
            }
        }

        private void Track_Event(AnimationState state, int trackIndex, Event e)
        {
            // A "Stop" event halts movement by zeroing the speed, while "Start" or any other event
            // name restores the captured speed.
            if (e.ToString() == "Start")
                _moveConfig.Data.MoveSpeed = _oriMoveSpeed;
            else if (e.ToString() == "Stop")
                _moveConfig.Data.MoveSpeed = 0;
            else
                _moveConfig.Data.MoveSpeed = _oriMoveSpeed;
        }

        private void OnEnemyShieldAttacked(object sender, System.EventArgs e)
        {
            SetAnimation(AttackAnimation, CharBasic.CurrentDir.ToString(), true, false, false);
        }

        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
            // Set before the death animation so later Update calls return early and leave the
            // non-looping death clip playing.
            _isDead = true;
            SetAnimation(DeathAnimation, CharBasic.CurrentDir.ToString(), false, false, false);
        }

    }
}
