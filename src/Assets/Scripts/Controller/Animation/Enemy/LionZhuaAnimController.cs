/*
 * Plays a paw enemy's Spine animations in response to events from its parent LionZhuaBehaviour. A
 * paw attack plays idle once, then Up, then calls OnPawMoveBackedEvent, with each step started
 * from the previous track's Complete callback. A return-down event plays Down.
 */
using System;
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Controller.Animation;
using UnityEngine;
using Brivenex.AC.Service;
using Brivenex.AC.Effect;
using Spine;

namespace Assets.Scripts.Controller.Animation.Enemy
{
    public class LionZhuaAnimController : CharSpineAnimController
    {
        protected const string DownAnimationName = "Down";
        protected const string UpAnimationName = "Up";
        private LionZhuaBehaviour _lionZhuaBehaviour;
        protected override void Start()
        {
            base.Start();
            _lionZhuaBehaviour = GetComponentInParent<LionZhuaBehaviour>();
            if (_lionZhuaBehaviour)
            {
                _lionZhuaBehaviour.OnPawAttacked += (s, t) =>
                {
                    // A null track ends the chain here, so Up never plays and the behaviour is
                    // never told the paw moved back.
                    var track = SetAnimationName(IdleAnimationName, false, 1);
                    if (track != null)
                        track.Complete += Track_Complete;
                };
                _lionZhuaBehaviour.OnReturnDownked += (s, t) =>
                {
                    SetAnimationName(DownAnimationName, false, 1);
                };
            }

        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            var track = SetAnimationName(UpAnimationName, false, 1);
            if (track != null)
            {
                track.Complete += UpTrack_Complete;
            }
        }

        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            base.OnPreviewDestroy(sender, e);
            // Removes the behaviour's current warning object along with the character.
            if (_lionZhuaBehaviour && _lionZhuaBehaviour._curWarnAnimPrefab)
                Destroy(_lionZhuaBehaviour._curWarnAnimPrefab);

        }

        /// <summary>
        /// This is only reachable when Start found the behaviour, so the field is non-null here.
        /// </summary>
        private void UpTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _lionZhuaBehaviour.OnPawMoveBackedEvent();

        }

        /// <summary>
        /// This empty override stops the base per-frame update from running for this controller.
        /// </summary>
        protected override void Update()
        {
        }

    }
}
