/*
 * Spins around local z at Speed degrees per second and raises OnTurntableed each time the
 * accumulated angle reaches 360.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Boss.Red
{
    /// <summary>
    /// 死厌转盘自转，每转一圈触发一次
    /// </summary>
    public class RotationBySeftBehaviour : MonoBehaviour
    {
        public event EventHandler OnTurntableed;
        public float Speed = 36f;
        private float _angle;

        void Update()
        {
            float delta = Speed * Time.deltaTime;
            transform.Rotate(new Vector3(0, 0, 1), delta);
            _angle += delta;
            if (_angle >= 360f)
            {
                // Subtracting keeps the overshoot: 359.5 plus a 1-degree step leaves 0.5, so turns
                // are counted exactly. A single frame raises at most one event.
                _angle -= 360f;
                if (OnTurntableed != null)
                {
                    OnTurntableed(gameObject, EventArgs.Empty);
                }
            }
        }
    }
}
