/*
 * Shakes a camera by jittering its viewport origin. A coroutine starts a one-second shake every
 * five seconds. While the static IsShakeCamera flag is set and ShakeTime remains, Update moves
 * CurCamera.rect by a random offset every 1/_fps seconds and restores the full-screen rect when
 * the time runs out.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Other.Units
{
    public class ShakeCameraBehaviour : MonoBehaviour
    {
        float _initalTime;
        /// <summary>
        /// Static, so every instance shares it. ShakeCamera only sets this flag, so an outside call
        /// has an effect only while ShakeTime is still above zero.
        /// </summary>
        public static bool IsShakeCamera = false;
        public Camera CurCamera;
        public float ShakeTime = 1;
        public float ShakeDelta = 0.1f;
        public float FrameTime = 0.01f;
        private float _fps = 20;

       
        // Use this for initialization
        void Start()
        {
            ShakeTime = 1;
            StartCoroutine(ShakeCameraCortoutine());
        }

        IEnumerator ShakeCameraCortoutine()
        {
            while (enabled)
            {
                yield return new WaitForSeconds(5);
                ShakeTime = 1;
                ShakeCamera();
            }
        }
       
        // Update is called once per frame
        void Update()
        {
            if (IsShakeCamera && ShakeTime > 0)
            {
                ShakeTime -= Time.deltaTime;
                if (ShakeTime <= 0)
                {
                    CurCamera.rect = new Rect(0, 0, 1, 1);
                    IsShakeCamera = false;
                    _fps = 20;
                    // After the first shake, these values replace the inspector settings, so later
                    // shakes use an amplitude of 0.005.
                    FrameTime = 0.03f;
                    ShakeDelta = 0.005f;
                }
                else
                {
                    FrameTime += Time.deltaTime;
                    if (FrameTime > 1.0f / _fps)
                    {
                        FrameTime = 0;
                        // Each offset is ShakeDelta * (2r - 1), where r comes from NextDouble; r =
                        // 0.75 with ShakeDelta 0.1 gives 0.05. Width and height stay 1, so only
                        // the rect's origin moves.
                        CurCamera.rect = new Rect(ShakeDelta * (-1 + 2 * (float)RandomHelper.NextDouble()), ShakeDelta * (-1 + 2 * (float)RandomHelper.NextDouble()), 1f, 1f);
                    }
                }
            }
        }


        public static void ShakeCamera()
        {
            IsShakeCamera = true;
        }
    }
}
