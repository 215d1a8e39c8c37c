/*
 * Keeps a bomber enemy in its idle clip. When its behaviour reports a bomb attack, it plays the
 * Attack clip, whose Attack event tells the behaviour to spawn the bomb.
 */
using Brivenex.AC.Behaviour.Enemy;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class BomberArmorAnimController : CharSpineAnimController
    {

        private EnemyBomberArmorBehaviour _enemyBomberArmorBehaviour;

        protected override void Start()
        {
            base.Start();
            _enemyBomberArmorBehaviour = GetComponentInParent<EnemyBomberArmorBehaviour>();

            if (_enemyBomberArmorBehaviour != null)
            {
                _enemyBomberArmorBehaviour.OnAttackByBombed += (s, t) =>
                {
                    var entry = SetAnimation(AttackAnimation, false);
                    if (entry != null)
                        entry.Event += Track_Event;
                };
            }
        }


        protected override void Update()
        {
            // Idle at level 1 is skipped while the level-5 attack runs, so it resumes only after
            // the attack completes.
            SetAnimation(IdleAnimation, true);
        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyBomberArmorBehaviour.OnGenerateBombedEvent();
            }
        }
    }
}
