/*
 * Makes an object circle the player. Start registers it with DontDestroyManager, parents it under
 * the player's child SkeletonAnimation and passes (1.5, -1.5, 0) to SetLocalPosition. Update then
 * rotates its position about the world Z axis through the player's position each frame; without a
 * player, nothing happens.
 */
using UnityEngine;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Prop
{
    public class HunYuanUnbrallerFollow : MonoBehaviour
    {
        PlayerController _player;
        float _angle;
        public float _moveSpeed = 5;
        // Use this for initialization
        void Start()
        {

            DontDestroyManager.Instance.Add(gameObject);
            _player = FindObjectOfType<PlayerController>();
            if (_player != null)
            {
                SkeletonAnimation play = _player.GetComponentInChildren<SkeletonAnimation>();
                transform.SetParent(play.transform, false);
                transform.SetLocalPosition(1.5f, -1.5f, 0);
            }
        }

        /// <summary>
        /// Builds a 4x4 rotation of theta radians about the normalized axis. Unity zeroes a
        /// near-zero vector on Normalize, which leaves only cos(theta) on the first three diagonal
        /// entries.
        /// </summary>
        void RotateArbitraryAxis(out Matrix4x4 pOut, Vector3 axis, float theta)
        {
            pOut = new Matrix4x4();
            axis.Normalize();
            float a = axis.x;
            float b = axis.y;
            float c = axis.z;

            pOut[0, 0] = Mathf.Cos(theta) + a * a * (1 - Mathf.Cos(theta));
            pOut[0, 1] = a * b * (1 - Mathf.Cos(theta)) + c * Mathf.Sin(theta);
            pOut[0, 2] = a * c * (1 - Mathf.Cos(theta)) - b * Mathf.Sin(theta);
            pOut[0, 3] = 0;

            pOut[1, 0] = a * b * (1 - Mathf.Cos(theta)) - c * Mathf.Sin(theta);
            pOut[1, 1] = Mathf.Cos(theta) + b * b * (1 - Mathf.Cos(theta));
            pOut[1, 2] = c * b * (1 - Mathf.Cos(theta)) + a * Mathf.Sin(theta);
            pOut[1, 3] = 0;

            pOut[2, 0] = a * c * (1 - Mathf.Cos(theta)) + b * Mathf.Sin(theta);
            pOut[2, 1] = b * c * (1 - Mathf.Cos(theta)) - a * Mathf.Sin(theta);
            pOut[2, 2] = Mathf.Cos(theta) + c * c * (1 - Mathf.Cos(theta));
            pOut[2, 3] = 0;

            pOut[3, 0] = 0;
            pOut[3, 1] = 0;
            pOut[3, 2] = 0;
            pOut[3, 3] = 1;
        }

        void OnTriggerEnter(Collider other)
        {
        }

        void Update()
        {
            if (_player == null) return;
            // The angle is in radians per frame: at speed 5 and 60 fps it is about 0.083 rad,
            // roughly 0.8 turns per second.
            _angle = Time.deltaTime * _moveSpeed;
            // Translate moves along the object's own axes by default, so these two calls shift it
            // by exactly the player's position only while the object's world rotation is identity.
            transform.Translate(-_player.transform.position);
            var q = new Quaternion();
            // With w = cos(a/2) and z = sin(a/2), this is a rotation by a about the Z axis.
            q.w =Mathf.Cos( _angle / 2);
            q.x = 0;
            q.y = 0;
            q.z = Mathf.Sin( _angle / 2);
            transform.position = q * transform.position;
            transform.Translate(_player.transform.position);
        }
    }
}
