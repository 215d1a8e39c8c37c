/*
 * Drives the eye's Spine clips from its FatherBabelEyeBehaviour. Idle is requested every frame,
 * Attack plays on OnReadyFired and calls OnPlayBirmFiredEvent at the clip's Attack event, and
 * Death plays when OnStopBirmFired arrives.
 */
using Brivenex.AC.Behaviour.Boss.Father_Babel;

namespace Brivenex.AC.Controller.Animation.Enemy
{

    public class FatherBabelEyeAnimController : CharSpineAnimController
    {
        private FatherBabelEyeBehaviour _fatherBabelEyeBehaviour;
        private bool _isDead;


        protected override void Start()
        {
            base.Start();

            _fatherBabelEyeBehaviour = GetComponentInParent<FatherBabelEyeBehaviour>();
            if (_fatherBabelEyeBehaviour != null)
            {
                _fatherBabelEyeBehaviour.OnReadyFired += (s, t) =>
                {
                    var entry = SetAnimationName(AttackAnimationName, false, animLevel: 5);
                    if (entry != null)
                        entry.Event += Track_Event;
                };

                _fatherBabelEyeBehaviour.OnStopBirmFired += (s, t) =>
                {
                    // This event, not character destruction, ends the eye: it halts Update's idle
                    // requests and plays Death at level 7.
                    _isDead = true;
                    SetAnimationName(DeathAnimationName, false, animLevel: 7);
                };
            }
        }
        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _fatherBabelEyeBehaviour.OnPlayBirmFiredEvent();
            }
        }

        /// <summary>
        /// Left empty so destruction does not play the base Death clip; death is shown only through
        /// OnStopBirmFired.
        /// </summary>
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
        }

        protected override void Update()
        {
            if (_isDead)
                return;

            // Idle at level 1 can replace Attack at level 5 only after the attack's completion
            // resets the level.
            SetAnimationName(IdleAnimationName, true);
        }
    }

}
