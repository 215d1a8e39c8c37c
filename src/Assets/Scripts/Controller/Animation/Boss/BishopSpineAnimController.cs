/*
 * Plays the Bishop boss's call-up, needle and brimstone-fire animations and reports their key
 * frames to the boss controller. The parent call-up behaviour and BishopController raise three
 * events. Each clears _canSwitchIdleState and starts its animation on track DefaultTrackID + 6,
 * the same track Update uses for idle. When the call-up or needle track completes, the flag is set
 * again and Update re-applies idle every frame. Spine events on the attack tracks go to
 * BishopController: the needle track builds needles and the brimstone track starts and stops the
 * fire.
 */
using Assets.Scripts.Behaviour.Enemy;
using Assets.Scripts.Controller.Boss;
using Spine;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    public class BishopSpineAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        protected const string CallUpAnimationName = "CallUp";

        private CockroachCallUpBehviour _cockroachCallUpBehviour;
        private BishopController _bishopController;

        /// <summary>
        /// Starts false, so idle is not forced until the first call-up or needle track completes.
        /// </summary>
        private bool _canSwitchIdleState;
        private bool _isAttackCompleted = true;

        protected override void Start()
        {
            base.Start();

            _cockroachCallUpBehviour = GetComponentInParent<CockroachCallUpBehviour>();
            _bishopController = GetComponentInParent<BishopController>();

            _cockroachCallUpBehviour.OnCanCallUped += delegate
            {

                _canSwitchIdleState = false;

                var track = SetAnimationName(CallUpAnimationName, false, DefaultTrackID + 6, false, false);

                if (track !=  null)
                {
                    track.Complete += CallUpTrack_Complete;
                }

            };


            _bishopController.OnNeedleAttackeed += delegate
            {
                _canSwitchIdleState = false;

                var track = SetAnimationName(AttackAnimationName + "1", false, DefaultTrackID + 6, false, false);

                if (track != null)
                {
                    track.Event += Neddle_Event;
                    track.Complete += Neddle_Complete;
                }

            };


            _bishopController.OnBrimstoneFireAttacked += delegate
            {

                _canSwitchIdleState = false;
                var track = SetAnimationName(AttackAnimationName + "2", false, DefaultTrackID + 6, false, false);

                if (track != null)
                {
                    // The brimstone track adds no Complete handler, so idle stays off after it
                    // until a later call-up or needle track completes.
                    track.Event += Track_Event;
                }
               

            };

        }

        private void CallUpTrack_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _canSwitchIdleState = true;
        }

        private void Neddle_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _canSwitchIdleState = true;
        }

        private void Neddle_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _bishopController.OnBuildNeedleedEvent();
            }
        }

        private void Track_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _bishopController.OnPlayBrimstoneFireedEvent();
            }

            // A Spine event named Stop on the brimstone track ends the fire that the attack event
            // began.
            if (e.ToString() == "Stop")
            {
                _bishopController.OnStopBrimstoneFireedEvent();
            }
        }

        protected override void Update()
        {
           if(_canSwitchIdleState)
            {
                SetAnimationName(IdleAnimationName, true, DefaultTrackID + 6, false, false);
            }
        }
    }
}
