/*
 * Drives the sniper's attack from its combat service. A ready-to-fire notification starts a
 * one-shot attack clip if the previous one has finished. It also enables every collider found on
 * this object and its parents. The Spine event named like the attack clip tells the combat service
 * to fire. Clip completion allows the next attack and disables the colliders again. Update is
 * empty, so only these events change the animation.
 */
using Spine;
using System;
using Brivenex.AC.Behaviour.RangeCombat;
using Brivenex.AC.Behaviour.SkillBehaviorTree;
using Brivenex.AC.Common;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    /// <summary>
    /// 狙击手
    /// </summary>
    public class SniperSpineAnimController : CharSpineAnimController
    {
        private EnemyNormalCombatService _enemyNormalCombatService;
        private Collider[] _colliders;
        private bool _isAttackCompleted = true;//是否结束攻击

        protected override void Start()
        {
            base.Start();
            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire;
                // The as-cast yields null when the service is another type, so the subscription
                // above requires an EnemyNormalCombatService.
                _enemyNormalCombatService.IsSupportAnimationTrigger = true;
            }
            _colliders = GetComponentsInParent<Collider>();
        }


        protected override void Update()
        {

        }
        
        protected void OnReadyFire(object sender, System.EventArgs e)
        {
            // Repeated ready notifications during an attack do not restart the clip, but the
            // colliders below are re-enabled each time.
            if (_isAttackCompleted)
            {
                var track = SetAnimation(AttackAnimation, false, false, true);
                if (track != null)
                {
                    track.Complete += Track_Complete;
                    track.Event += Track_Event;
                }
                // Only Track_Complete sets this back to true.
                _isAttackCompleted = false;
            }
            foreach (Collider s in _colliders)
            {
                s.enabled = true;
            }
        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttackCompleted = true;
            foreach (Collider s in _colliders)
            {
                // The colliders stay enabled only from a ready notification until the attack clip
                // ends.
                s.enabled = false;
            }

        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }
    }
}
