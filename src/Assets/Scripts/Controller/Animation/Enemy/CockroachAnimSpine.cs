/*
 * Adds burrow handling to the direction-aware enemy controller. Losing the target plays Burrow_In
 * and regaining it plays Burrow_Out, and while either flag is set the base idle/walk update is
 * skipped.
 */
using Assets.Scripts.Behaviour.Enemy;
using Brivenex.AC.Controller.Animation.Enemy;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Enemy
{

    public class CockroachAnimSpine : EnemySpineAnimController
    {
        protected const string BurrowInAnimationName = "Burrow_In";
        protected const string BurrowOutAnimationName = "Burrow_Out";
      
        private EnemyCockroachBehaviour _enemyCockroachBehaviour;
        private bool _isBurrowin;
        private bool _isBurrowOut;

        /// <summary>
        /// Level 5 lets the burrow clips replace idle or walk, and keeps level-1 requests from
        /// overwriting them until they complete.
        /// </summary>
        protected static readonly KeyValuePair<string, int> BurrowInAnimation = new KeyValuePair<string, int>(BurrowInAnimationName, 5);
        protected static readonly KeyValuePair<string, int> BurrowOutAnimation = new KeyValuePair<string, int>(BurrowOutAnimationName, 5);
        protected override void Start()
        {
            base.Start();
            _enemyCockroachBehaviour = GetComponentInParent<EnemyCockroachBehaviour>();
            _enemyCockroachBehaviour.OnTargetDisappeared += (s, t) =>
            {
                SetAnimation(BurrowInAnimation, false);
                _isBurrowin = true;

            };

            _enemyCockroachBehaviour.OnTargetAppeared += (s, t) =>
            {
                _isBurrowin = false;
                SetAnimation(BurrowOutAnimation, false);
                _isBurrowOut = true;
            };

            _enemyCockroachBehaviour.OnReturnIdleed += (s, t) =>
            {
                // Only the return-to-idle event ends the burrow-out phase; until it arrives,
                // Update stays paused even after the clip has finished.
                _isBurrowOut = false;
            };


        }

        protected override void Update()
        {
            // Burrow_In keeps Update paused from target loss until the target appears again,
            // because only OnTargetAppeared clears its flag.
            if (_isBurrowin || _isBurrowOut)
                return;

            base.Update();
        }
    }
}
