/*
 * Animates a candle enemy that can come back after dying. Preview-destroy plays the death clip,
 * sets _isDead and raises OnKeepDeadStateed. That event's handler turns off both damage flags and
 * loops a variant idle clip. When the recovery behaviour reports life restored, damage is turned
 * back on and the Recovery clip plays once. OnChangeDeadStateed then clears _isDead, so Update
 * resumes idle and walk.
 */
using Brivenex.AC.Behaviour.GameProps;
using Spine;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class TrickCandleAnimController : CharSpineAnimController
    {
        protected const string RecoveryAnimationName = "Recovery";
        private EnemyDamageRecoveryBehaviour _enemyDamageRecoveryBehaviour;
        private bool _isDead;
        private CloseHurtBehaviour _closeHurtBehaviour;

        /// <summary>
        /// Raised with the candle's GameObject as sender. Start attaches the handler that keeps the
        /// candle in its dead state.
        /// </summary>
        public event EventHandler OnKeepDeadStateed;

        private void OnKeepDeadStateedEvent()
        {
            if (OnKeepDeadStateed != null)
                OnKeepDeadStateed(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// Raised on recovery; the handler added in Start clears the dead flag.
        /// </summary>
        public event EventHandler OnChangeDeadStateed;

        private void OnChangeDeadStateedEvent()
        {
            if (OnChangeDeadStateed != null)
                OnChangeDeadStateed(gameObject, System.EventArgs.Empty);
        }

        protected override void Start()
        {
            base.Start();
            _enemyDamageRecoveryBehaviour = GetComponentInParent<EnemyDamageRecoveryBehaviour>();
            _closeHurtBehaviour = GetComponentInParent<CloseHurtBehaviour>();
            if (_enemyDamageRecoveryBehaviour != null)
            {
                _enemyDamageRecoveryBehaviour.OnRecoveryLifeUped += (s, t) =>
                {
                    _closeHurtBehaviour.CanCloseDamage = true;
                    _enemyDamageRecoveryBehaviour.CanDamage = true;
                    SetAnimationName(RecoveryAnimationName, false, 8);
                    OnChangeDeadStateedEvent();
                };
            }
            OnKeepDeadStateed += (s, t) =>
            {
                _closeHurtBehaviour.CanCloseDamage = false;
                _enemyDamageRecoveryBehaviour.CanDamage = false;
                // Loops the idle name with 1 appended as the clip held while dead; for example,
                // Idle becomes Idle1.
                SetAnimationName(IdleAnimationName + "1", true, 7);
            };
            OnChangeDeadStateed += (s, t) =>
            {
                _isDead = false;
            };
        }

        protected override void Update()
        {
            if (_isDead)
                return;
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimationName(IdleAnimationName, true, 1);
            }
            else
            {
                SetAnimationName(WalkAnimationName, true, 1);
            }
        }

        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
            SetAnimationName(DeathAnimationName, false, 7);
            // Set after death starts so that Update stops switching. The event raised next then
            // applies the dead-state clip and flags.
            _isDead = true;
            OnKeepDeadStateedEvent();
        }
    }
}
