/*
 * Fades this object in and out with iTween as the player passes through a detector. The
 * PGEntranceDetectionBehaviour is on this object or a child. Start fades the object to amount 0
 * and then subscribes to the detector's two events. The enter event fades the object to 200 and
 * the exit event fades it back to 0. Every fade takes FadeTime and begins after DelayTime.
 */
using System.Collections;
using Brivenex.AC.Behaviour.Gate;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Gate
{
    public class PGExitShowBehaviour : PropertyReceiver
    {
        public float FadeTime = 2f;
        public float DelayTime = 0.5f;
        public iTween.LoopType FadeLoopType;

        public float Amount;

        public float WaitForTime;

        private PGEntranceDetectionBehaviour _pGEntranceDetectionBehaviour;

        void Start()
        {
            // The fade to 0 runs before the subscriptions, so the object stays faded out until the
            // first enter event.
            FadeToOther(0);
            // The detector may be on this object or on any child, and the two subscriptions below
            // need it to be found.
            _pGEntranceDetectionBehaviour = GetComponentInChildren<PGEntranceDetectionBehaviour>();

            _pGEntranceDetectionBehaviour.OnEnterAreaeed += (s, t) =>
            {
                FadeToOther(200);
            };

            _pGEntranceDetectionBehaviour.OnExitrAreaeed += (s, t) =>
            {
                FadeToOther(0);
            };
        }


        /// <summary>
        /// iTween receives the parameter as its target, not the Amount field, along with FadeTime
        /// as the duration and DelayTime as the wait before starting.
        /// </summary>
        void FadeToOther(float Amount)
        {
            iTween.FadeTo(gameObject, new Hashtable
            {
                {"amount", Amount }, 
                {"time", FadeTime },
                {"delay", DelayTime },
            });
        }

        IEnumerator SwitchShowCortoutine()
        {
            while (enabled)
            {
                yield return new WaitForSeconds(WaitForTime);
                FadeToOther(0);
            }
        }
    }
}
