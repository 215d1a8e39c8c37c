/*
 * Drives the Spine animation of an enemy whose ranged attacks come from
 * EnemyMuiltNormalCombatService. It plays idle while the enemy is not moving and the attack clip
 * when the service raises OnReadyFired. Once the character is about to be destroyed, it plays the
 * death clip. A keyed attack event inside the clip sets the service's Valid flag, which ties the
 * shot to a frame of the animation. SupportTriggerFire is handed to the service in Start.
 */
using Brivenex.AC.Service.RangeCombat;
using System;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class EnemyMuiltCombatAnimSpine : CharSpineAnimController
    {
        public bool SupportTriggerFire;
        private bool _isDead;

        private EnemyMuiltNormalCombatService _enemyNormalCombatService;

        protected override void Start()
        {
            base.Start();
            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyMuiltNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire;
                // The inspector flag is copied once at Start, so changing SupportTriggerFire later
                // does not reach the service.
                _enemyNormalCombatService.IsSupportAnimationTrigger = SupportTriggerFire;
            }

        }

        protected override void Update()
        {
            // Once dead, Update no longer replaces the death clip with idle.
            if (_isDead)
                return;
            // A character with no move service is treated as standing still and always idles.
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimation(IdleAnimation, true);
            }
        }

        protected void OnReadyFire(object sender, System.EventArgs e)
        {
            var entry = SetAnimation(AttackAnimation, false);
            // Valid is only set from this entry's event, so when no entry is returned the service
            // is not marked valid for this shot.
            if (entry != null)
                entry.Event += Track_Event;
          
        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.Valid = true;
            }
        }
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            _isDead = true;
            SetAnimation(DeathAnimation, false);
        }
    }

}
