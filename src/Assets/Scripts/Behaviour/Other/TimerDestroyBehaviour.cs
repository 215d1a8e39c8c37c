/*
 * Destroys its own GameObject after a delay, counted from Start by a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class TimerDestroyBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Delay in seconds; it is read once when the wait begins, so later changes have no effect.
        /// </summary>
        public float Time = 1;

        // Use this for initialization
        private void Start()
        {
            StartCoroutine(Timer());
        }

        private IEnumerator Timer()
        {
            // WaitForSeconds uses scaled time, so a lower Time.timeScale lengthens the wait.
            yield return new WaitForSeconds(Time);
            Destroy(gameObject);
        }
    }
}
