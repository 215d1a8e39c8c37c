/*
 * Animates the Curator boss facing left or right toward its combat target and ties its call-up and
 * shooting animations to the AI that triggers them. Yellow-eye attacks play a randomly numbered
 * call-up and red-eye attacks play a shot, both on track DefaultTrackID + 5. Each stops the move
 * service from running until its track completes. Spine events inside those tracks call back into
 * the boss behaviour to spawn a prefab, or into the AI to start and end the move to the target.
 * Update keeps a directional idle on track DefaultTrackID + 1 whenever no death, attack or call-up
 * is in progress.
 */
using Assets.Scripts.Behaviour.AI.Boss;
using Assets.Scripts.Behaviour.Enemy;
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using Spine;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    public  class CuratorSpineAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {

        protected const string CallUpAnimationName = "CallUp";
        protected const string ShootAnimationName = "Shoot";

        private CuratorRunToTargetAI _curatorRunToTargetAI;
        private EnemyCuratorBehaviour _enemyCuratorBehaviour;
        private CharBasicController _charBasicController;
        private CombatTargetFindingAi _combatTargetFindingAi;
        private IMoveService _iMoveService;

        private bool _isDead;
        private bool _isAttacking;
        private bool _isCallUping;
        private bool _isAttackCompleted = true;

        protected override void Start()
        {
            base.Start();

            _curatorRunToTargetAI = GetComponentInParent<CuratorRunToTargetAI>();
            _enemyCuratorBehaviour = GetComponentInParent<EnemyCuratorBehaviour>();
            _iMoveService = CharBasic.ServiceLocator.GetInstance<IMoveService>();
            _charBasicController = GetComponentInParent<CharBasicController>();

            // CombatTargetFindingAi is registered on demand so that GetAnimName can read its
            // TargetDir. Register is skipped when another component has already added it.
            if(!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();

            _curatorRunToTargetAI.OnYellowEyesAttacked += delegate
            {
                // Running stops before the call-up starts and resumes only in
                // Track_CallUpComplete.
                _iMoveService.CanRun = false;
                _isCallUping = true;
                var track = SetAnimationName(GetRandomCallUp(CallUpAnimationName), false, DefaultTrackID + 5, false, false);

                if (track != null)
                {
                    track.Event += Track_CallUpEvent;
                    track.Complete += Track_CallUpComplete;
                }

            };

            _curatorRunToTargetAI.OnRedEyesAttacked += delegate
            {
                // Running stops on every red-eye attack, even when a shot is still playing and no
                // new one starts.
                _iMoveService.CanRun = false;

                // _isAttackCompleted blocks a second shot until Track_Complete of the current one.
                if(_isAttackCompleted)
                {
                    _isAttacking = true;

                    var track = SetAnimationName(GetAnimName(ShootAnimationName), false, DefaultTrackID + 5, false, true);
                    if (track != null)
                    {
                        track.Event += Track_Event;
                        track.Complete += Track_Complete;
                    }

                    _isAttackCompleted = false;

                }

            };

        }

        protected override void Update()
        {
            if (_isDead)
            {
                return;
            }

            if(_isAttacking)
            {
                return;
            }

            if(_isCallUping)
            {
                return;
            }

            SetAnimationName(GetAnimName(IdleAnimationName), true, DefaultTrackID + 1, true, false);
        }

        private void Track_CallUpComplete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isCallUping = false;
            _iMoveService.CanRun = true;

        }

        private void Track_CallUpEvent(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            if (e.ToString() == CallUpAnimationName)
            {
                _enemyCuratorBehaviour.OnGeneratePrefabedEvent();

                // GetAnimName is evaluated again here, so IsLeft reflects the target direction at
                // the moment of the event, not when the call-up began.
                if(GetAnimName(CallUpAnimationName).Contains(DirectionType.Left.ToString()))
                {
                    _enemyCuratorBehaviour.IsLeft = true;
                }
                else
                {
                    _enemyCuratorBehaviour.IsLeft = false;
                }



            }
        }

        private void Track_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttackCompleted = true;
            _isAttacking = false;
            _iMoveService.CanRun = true;
        }

        private void Track_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
           
            // A Shoot event starts the move to the target and a Stop event ends it.
            if(e.ToString() == ShootAnimationName)
            {
                _curatorRunToTargetAI.OnMoveToTargetedEvent();
            }

            if (e.ToString() == "Stop")
            {
                _curatorRunToTargetAI.OnMoveToTargetEndedEvent();
            }
        }

        protected override void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {          
            // Death uses its own track, DefaultTrackID + 7, and _isDead stops Update from laying
            // idle over it.
            SetAnimationName(GetAnimName(DeathAnimationName), false, DefaultTrackID + 7, false, false);
            _isDead = true;
        }


        private string GetAnimName(string anim)
        {
            // A negative TargetDir.x selects the Right prefix; any other value, zero included,
            // selects Left. With TargetDir.x of -0.5 the idle name becomes Right_Idle, and with 0
            // it becomes Left_Idle.
            if(_combatTargetFindingAi.TargetDir.x < 0)
            {
                anim = string.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else
            {
                anim = string.Format("{0}_{1}", DirectionType.Left, anim);
            }

            return anim;
                 
        }

        private string GetRandomCallUp(string anim)
        {
            // Appends the behaviour's RandomValue after the directional name. A value of 2 with a
            // positive TargetDir.x gives Left_CallUp2.
            anim = string.Format("{0}{1}", GetAnimName(anim), _enemyCuratorBehaviour.RandomValue);
            return anim;
        }



    }
}
