/*
 * Fades the child light linearly to zero over DurationTime seconds, counted with
 * Timer.Instance.DeltaTime, then destroys the object.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class HolyLightBehaviour : MonoBehaviour
    {
        private Light _light;
        private float _intensity;

        public float DurationTime = 2;

        // Use this for initialization
        private void Start()
        {
            _light = GetComponentInChildren<Light>();

            _intensity = _light.intensity;

            StartCoroutine(Coroutine());
        }

        private IEnumerator Coroutine()
        {
            var tick = 0.0f;

            while (true)
            {
                tick += Timer.Instance.DeltaTime;

                if (tick >= DurationTime)
                {
                    Destroy(gameObject);
                }
                // At tick 1 of a 2 second duration, intensity is half its start value; the frame
                // that calls Destroy still sets it, because Destroy takes effect at the end of the
                // frame.
                _light.intensity = _intensity * (1 - tick / DurationTime);

                yield return null;
            }
        }
    }
}
