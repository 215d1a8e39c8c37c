/*
 * Picks the Elexander boss's animations by its facing direction and whether it moves. Each frame,
 * Update plays a direction-prefixed idle or walk on track DefaultTrackID + 1. Ranged attacks from
 * the combat service play on track DefaultTrackID + 5 as a walking attack whose name also records
 * front or back. PlayAttack plays a standing attack on that same track for other callers.
 * CombatTargetFindingAi is registered with the character's service locator if it is missing.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Service.RangeCombat;
using Spine;
using System;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    public  class ElexanderAnimController : CharSpineAnimController
    {
        private EnemyNormalCombatService _enemyNormalCombatService;
        private CombatTargetFindingAi _combatTargetFindingAi;

        private bool _isattackComplete;

        protected override void Start()
        {
            base.Start();

            if(RangeCombatService !=null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += _enemyNormalCombatService_OnReadyFired;
            }

            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
        }

        protected override void Update()
        {
            // A missing move service counts as standing still, so idle is shown.
            if (MoveService == null || !MoveService.IsMove)
            {
                
                SetAnimationName(GetAnimName(IdleAnimationName), true, DefaultTrackID + 1, false, false);
               
                return;
            }

          
           SetAnimationName(GetAnimName(WalkAnimationName), true, DefaultTrackID + 1, false, false);

        }

        private void _enemyNormalCombatService_OnReadyFired(object sender, System.EventArgs e)
        {
            
            // With CurrentDir Down and IsFront true, the name is Down, WalkAnimationName, Front
            // and AttackAnimationName joined by underscores.
            var track = SetAnimationName(string.Format("{0}_{1}_{2}_{3}", CharBasic.CurrentDir, WalkAnimationName, IsFront() ? "Front" : "Back", AttackAnimationName), true, DefaultTrackID + 5, false, false);
            // The fire event is raised right after the animation starts, not from a Spine event,
            // so the shot does not wait for the animation.
            _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
        }

        public void PlayAttack()
        {

            // _isattackComplete is true while a standing attack plays, so calls during it are
            // ignored until AttackTrack_Complete clears it.
            if(!_isattackComplete)
            {
                _isattackComplete = true;
                var track = SetAnimationName(string.Format("{0}_{1}_{2}", CharBasic.CurrentDir, IdleAnimationName, AttackAnimationName), true, DefaultTrackID + 5, false, false);

                if (track != null)
                {
                    track.Complete += AttackTrack_Complete;
                }
            }   

        }

        private void AttackTrack_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isattackComplete = false;
        }

        private bool IsFront()
        {

            if (!MoveService.IsMove)
            {
                return true;
            }

            var isFront = true;

           // Front means moving along the facing. Facing Left with MoveDir.x of -1 gives front,
           // and with 0.5 gives back. A zero component counts as front, and any other direction
           // keeps true.
           switch (CharBasic.CurrentDir)
            {

                case DirectionType.Down:
                    isFront = MoveService.MoveDir.y <= 0;
                    break;
                case DirectionType.Left:
                    isFront = MoveService.MoveDir.x <= 0;
                    break;
                case DirectionType.Right:
                    isFront = MoveService.MoveDir.x >= 0;
                    break;
                case DirectionType.Up:
                    isFront = MoveService.MoveDir.y >= 0;
                    break;
              

            }

           return isFront;
        }


        protected string GetAnimName(string anim)
        {
            anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
            return anim;

        }
    }
}
