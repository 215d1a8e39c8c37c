/*
 * Plays Hickory's shooting clip when its behaviour reports a shot. Running and the base per-frame
 * animation pause until the clip completes. A Spine event named like the attack clip asks the
 * behaviour to generate the shot. Completion tells the behaviour the shot is done and restores
 * running.
 */
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Common;
using Spine;
using System;

namespace Brivenex.AC.Controller.Animation.Enemy
{

    public class HickoryAnimController : EnemySpineAnimController
    {
        private EnemyHickoryBehaviour _enemyHickoryBehaviour;
        private bool _isShooting;

        protected override void Start()
        {
            base.Start();
            _enemyHickoryBehaviour = GetComponentInParent<EnemyHickoryBehaviour>();
            _enemyHickoryBehaviour.OnShooted += (s, t) =>
            {
                MoveService.CanRun = false;
                _isShooting = true;
                var track = SetAnimation(AttackAnimation, false, false, false);
                // The behaviour's IsLeft follows whether the directional attack name contains
                // Left.
                if (GetAnimationName(AttackAnimationName).Contains("Left"))
                    _enemyHickoryBehaviour.IsLeft = true;
                else
                    _enemyHickoryBehaviour.IsLeft = false;

                // The event and completion hooks are attached only when a track was actually
                // returned.
                if (track != null)
                {
                    track.Event += Track_Event;
                    track.Complete += Track_Complete;
                }
            };
        }

        protected override void Update()
        {
            // While shooting, base.Update is skipped so its per-frame logic cannot replace the
            // attack clip.
            if (_isShooting)
                return;
            base.Update();
        }

        private void Track_Complete(AnimationState state, int trackIndex, int loopCount)
        {
            _enemyHickoryBehaviour.OnShootCompleteedEvent();
            _isShooting = false;
            MoveService.CanRun = true;
        }

        private void Track_Event(AnimationState state, int trackIndex, Event e)
        {
            // Compares the Spine event's string form with the attack clip name, so only that event
            // releases the shot.
            if (e.ToString() == AttackAnimationName)
            {
                _enemyHickoryBehaviour.OnGenerateShootedEvent();
            }
        }
    }
}
