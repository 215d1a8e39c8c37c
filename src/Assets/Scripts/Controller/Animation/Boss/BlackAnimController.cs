/*
 * Makes the Black boss damageable only while its hit animation plays. Start turns off CanDamage on
 * the parent's EnemyDamageBehaviour. Each sword hit reported by the scene's
 * BlackBySwordDamageBehaviour turns it on and plays Hit on track DefaultTrackID + 4, and
 * completion of that track turns it off again.
 */
using Assets.Scripts.Behaviour.Boss.Black;
using Brivenex.AC;
using Spine;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    public class BlackAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        protected const string HitAnimationName = "Hit";

        private BlackBySwordDamageBehaviour _blackBySwordDamageBehaviour;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private bool _isHiting;

        protected override void Start()
        {
            base.Start();

            _enemyDamageBehaviour = GetComponentInParent<EnemyDamageBehaviour>();
            _blackBySwordDamageBehaviour = FindObjectOfType<BlackBySwordDamageBehaviour>();

            if(_enemyDamageBehaviour!=null)
            {
                _enemyDamageBehaviour.CanDamage = false;
            }

            if (_blackBySwordDamageBehaviour != null)
            {
                _blackBySwordDamageBehaviour.OnBySwordHited += delegate
                {
                    _isHiting = true;
                    // Damage opens here and closes in Track_Complete, so the window matches one
                    // playthrough of Hit.
                    _enemyDamageBehaviour.CanDamage = true;
                    var track = SetAnimationName(HitAnimationName, false, DefaultTrackID + 4, false, false);

                    if (track != null)
                    {
                        track.Complete += Track_Complete;
                    }

                };
            }


        }

        private void Track_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
      
            _isHiting = false;
            _enemyDamageBehaviour.CanDamage = false;

        }

        protected override void Update()
        {
           // Idle is re-applied every frame on track DefaultTrackID + 1, except while Hit is
           // playing.
           if(_isHiting)
            {
                return;
            }

           SetAnimationName(IdleAnimationName, true, DefaultTrackID + 1, false, false);
        }
    }
}
