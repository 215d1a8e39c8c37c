/*
 * Plays the mummy's one-shot attack clip when its behaviour reports a shot. At the Spine event
 * named like the attack clip it raises the behaviour's beam notification. When the clip completes,
 * it re-enables running through the behaviour's MoveService. If no behaviour is found above this
 * object, nothing is subscribed.
 */
using Brivenex.AC.Behaviour.Enemy;
using Spine;
using System;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class MummyAnimController : EnemySpineAnimController
    {
        private EnemyMummyBehaviour _enemyMummyBehaviour;

        protected override void Start()
        {
            base.Start();
            _enemyMummyBehaviour = GetComponentInParent<EnemyMummyBehaviour>();
            if (_enemyMummyBehaviour != null)
                _enemyMummyBehaviour.OnShooted += _enemyMummyBehaviour_OnShooted;
        }

        private void _enemyMummyBehaviour_OnShooted(object sender, System.EventArgs e)
        {
            var track = SetAnimation(AttackAnimation, false, false, false);
            // The hooks attach only to a real track; without one, running is not re-enabled here.
            if (track != null)
            {
                track.Event += Track_Event;
                track.Complete += Track_Complete;
            }
        }

        private void Track_Complete(AnimationState state, int trackIndex, int loopCount)
        {
            _enemyMummyBehaviour.MoveService.CanRun = true;
        }

        private void Track_Event(AnimationState state, int trackIndex, Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyMummyBehaviour.OnGenerateBirmFireedEvent();
            }
        }
    }
}
