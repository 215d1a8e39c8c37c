/*
 * Animation controller for a spell-casting enemy. It shows idle while the enemy stands still,
 * plays Attack when its behaviour reports a random spell, and uses the base Death clip on
 * destruction.
 */
using System;

namespace Brivenex.AC
{
    public class EnemySpellAnimSpine : Controller.Animation.CharSpineAnimController
    {


        private EnemySpellBehaviour _enemySpellBehaviour;
        private bool _isDead;

        protected override void Start()
        {
            base.Start();

            _enemySpellBehaviour = GetComponentInParent<EnemySpellBehaviour>();
            if (_enemySpellBehaviour != null)
            {
                _enemySpellBehaviour.OnRandomSpelled += _enemySpellBehaviour_OnRandomSpelled;
            }
        }

        protected override void Update()
        {
            if (_isDead)
                return;
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimation(IdleAnimation, true);
            }
        }

        private void _enemySpellBehaviour_OnRandomSpelled(object sender, System.EventArgs e)
        {
            // The clip loops, but the Complete handler lowers the level to 1 after one cycle, so a
            // standing enemy's per-frame Idle request then replaces it. While the enemy moves, the
            // loop continues.
            SetAnimation(AttackAnimation, true);
        }

        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            _isDead = true;
            base.OnPreviewDestroy(sender, e);
        }



    }
}
