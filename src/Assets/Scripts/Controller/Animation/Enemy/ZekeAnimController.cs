/*
 * Plays the Spine animations of a paw that belongs to either a friendly lion or an enemy, chosen
 * by IsFriend when Start runs. A paw attack plays the idle animation once, then the up animation,
 * and when that finishes tells the owning behaviour to move the paw back. A return event plays the
 * down animation. When the preview ends, the enemy's current warning prefab is also destroyed.
 */
using UnityEngine;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Behaviour.Enemy;
using Spine;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
namespace Assets.Scripts.Controller.Animation.Enemy
{
    public class ZekeAnimController : CharSpineAnimController
    {
        
        #region Fields

        protected const string DownAnimationName = "Down";
        protected const string UpAnimationName = "Up";
        private EnemyZekeBehaviour _enemyZekeBehaviour;
        private LionZhuaBehaviour _lionZhuaBehaviour;

        /// <summary>
        /// Read only in Start, so it must be set before Start runs; later changes do not rewire the
        /// events.
        /// </summary>
        public bool IsFriend;


        #endregion

        
        #region Methods

        protected override void Start()
        {

            base.Start();

            // In the friend branch _enemyZekeBehaviour stays unset, so the enemy wiring below is
            // skipped.
            if (IsFriend)
            {
                _lionZhuaBehaviour = GetComponentInParent<LionZhuaBehaviour>();
                _lionZhuaBehaviour.OnPawAttacked += (s, t) =>
                    {
                        // A null track ends the chain here, so the up animation and the move-back
                        // event never follow.
                        var track = SetAnimationName(IdleAnimationName, false);
                        if (track != null)
                        {
                            // The handler is attached to this one track entry, so each attack runs
                            // its own idle, up, callback sequence.
                            track.Complete += FirendTrack_Complete;
                        }
                    };

                _lionZhuaBehaviour.OnReturnDownked += (s, t) =>
                    {
                        SetAnimationName(DownAnimationName, false);
                    };
            }
            else
            {
                _enemyZekeBehaviour = GetComponentInParent<EnemyZekeBehaviour>();
            }


            // Unity's object test is false when no EnemyZekeBehaviour was found among the parents.
            if (_enemyZekeBehaviour)
            {

                _enemyZekeBehaviour.OnPawAttacked += (s, t) =>
                    {
                        var track = SetAnimationName(IdleAnimationName, false);
                        if (track != null)
                        {
                            track.Complete += Track_Complete;
                        }
                    };

                _enemyZekeBehaviour.OnReturnDownked += (s, t) =>
                    {
                        SetAnimationName(DownAnimationName, false);
                    };
            }
        }



        /// <summary>
        /// Second step of the friend chain, run when the idle animation completes.
        /// </summary>
        private void FirendTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            var track = SetAnimationName(UpAnimationName, false);
            if (track != null)
            {
                track.Complete += FirendUpTrack_Complete;
            }
        }


        private void FirendUpTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _lionZhuaBehaviour.OnPawMoveBackedEvent();
        }


        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {

            var track = SetAnimationName(UpAnimationName, false);

            if (track != null)
            {
                track.Complete += UpTrack_Complete;
            }
        }

        /// <summary>
        /// 处理预览范围动画结束
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {
            base.OnPreviewDestroy(sender, e);
            // Both checks are needed: the behaviour is absent for friends, and there may be no
            // warning prefab.
            if (_enemyZekeBehaviour && _enemyZekeBehaviour._curWarnAnimPrefab)
            {
                Destroy(_enemyZekeBehaviour._curWarnAnimPrefab);
            }
        }


        private void UpTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _enemyZekeBehaviour.OnPawMoveBackedEvent();
        }

        /// <summary>
        /// The empty override keeps the base class's per-frame logic from running.
        /// </summary>
        protected override void Update()
        {
        }


        #endregion
    }
}
