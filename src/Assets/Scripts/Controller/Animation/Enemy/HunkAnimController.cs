/*
 * Animates the Hunk enemy purely from its behaviour's events; Update is empty, so nothing is
 * chosen per frame. An attack event plays a one-shot attack facing CharBasic.CurrentDir, raises
 * the beam notification at the matching Spine event and returns to idle on completion. A turn
 * event plays a transition clip from the previous heading to the current one, then idles. Two
 * flags keep attacks from overlapping and block both attacks and turns once death has started.
 */
using System;
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Spine;
namespace Assets.Scripts.Controller.Animation.Enemy
{
    public class HunkAnimController : CharSpineAnimController
    {
        private EnemyHunkBehaviour _enemyHunkBehaviour;
        private bool _isAttacking;
        private bool _isDead;

        protected override void Start()
        {
            base.Start();
            _enemyHunkBehaviour = GetComponentInParent<EnemyHunkBehaviour>();
            _enemyHunkBehaviour.OnTurnHeaded += _enemyHunkBehaviour_OnTurnHeaded;
            _enemyHunkBehaviour.OnAttacked += (s, t) =>
            {
                if (!_isAttacking && !_isDead)
                {
                    // The behaviour's IsAttacking is set before the clip is requested. The local
                    // flag and the hooks are set only if a track comes back.
                    _enemyHunkBehaviour.IsAttacking = true;

                    var track = SetAnimationName(GetAnimName(AttackAnimationName), false, 5);
                    if (track != null)
                    {
                        _isAttacking = true;
                        track.Event += AttackTrack_Event;
                        track.Complete += AttackTrack_Complete;
                    }
                }
            };
        }



        private void AttackTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {

            _isAttacking = false;
            _enemyHunkBehaviour.IsAttacking = false;
            SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
        }

        private void AttackTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {

            if (e.ToString() == AttackAnimationName)
            {
                _enemyHunkBehaviour.OnGenerateBirmFireedEvent();
            }
        }

        private void _enemyHunkBehaviour_OnTurnHeaded(object sender, EventArgs e)
        {
            if (!_isDead)
            {
                // Builds the transition name from the behaviour's two headings. For example,
                // LastDir Left and CurDir Down give Left_To_Down.
                var track = SetAnimationName(string.Format("{0}_To_{1}", _enemyHunkBehaviour.LastDir, _enemyHunkBehaviour.CurDir), false, 5);
                if (track != null)
                {
                    track.Complete += Track_Complete;
                }
            }
        }
        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// Left empty so the base per-frame animation choice never overrides the event-driven
        /// clips.
        /// </summary>
        protected override void Update()
        {

        }

        string GetAnimName(string anim)
        {
            // Always prefixes the current facing; for example, Up with X gives Up_X.
            anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
            return anim;
        }

        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            _isDead = true;
            // Death uses the bare clip name with no direction prefix. Setting _isDead first makes
            // later attack and turn events do nothing.
            SetAnimationName(DeathAnimationName, false, 7);
        }
    }


}
