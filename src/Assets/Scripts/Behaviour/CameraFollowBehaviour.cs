/*
 * Smoothly follows a target, the player by default, so that the target sits at viewport point
 * (CameraX, CameraY), and holds the camera on an axis when a configured bound would be crossed.
 * Update does this each frame with SmoothDamp. ReUpdateCamera runs the same step once on demand
 * and shares the velocity state. When SceneManager reports a level load, the camera snaps to the
 * target through GetSceneLoadedCameraPosition, which clamps to the bounds instead of holding.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour
{
    /// <summary>
    /// 摄影机跟随脚本
    /// 摄影机的基础跟随
    /// </summary>
    public class CameraFollowBehaviour : MonoBehaviour
    {
        public Transform Target;
        public float CameraX = 0.5f;
        public float CameraY = 0.5f;
        public float DampTime = 0.15f;
        private Camera _camera;
        Vector3 velocity = Vector3.zero;
        public float Top;
        public float Bottom;
        public float Left = -9.25f;
        public float Right = 9.25f;


        // Use this for initialization
        void Start()
        {
            // When more than one instance exists, this object destroys itself and returns before
            // subscribing or looking up the player.
            if (FindObjectsOfType<CameraFollowBehaviour>().Length>1)
            {
                Destroy(gameObject);
                Debug.LogWarning("场景里面只应该存在一个MainCamera实例");
                return;
            }
            SceneManager.Instance.OnSceneLevelLoaded += (o, e) =>
            {
               var target = FindObjectOfType<CameraFollowBehaviour>();
               // Target is read when the event fires, not when the handler is subscribed.
               if (target!=null && Target!=null)
               {
                   target.transform.position = GetSceneLoadedCameraPosition(Target.position);
               }
            };
            _camera = GetComponent<Camera>();
            var playerCtrl = FindObjectOfType<PlayerController>();
            if (playerCtrl == null)
            {
                return;
            }
            Target = playerCtrl.gameObject.transform;
        }

        private Vector3 GetSceneLoadedCameraPosition(Vector3 playerPos)
        {
            var pos = playerPos;
            // The viewport z is the target's depth in front of the camera, and the camera z is set
            // to minus that distance.
            pos.z =
                -_camera.WorldToViewportPoint(Target.position).z;
            // Unlike Update, every bound is applied here even when it is zero, so with Top and
            // Bottom left at 0 the camera y becomes 0.
            if (playerPos.y > Top)
            {
                pos.y = Top;
            }
            if (playerPos.y < Bottom)
            {
                pos.y = Bottom;

            }
            if (playerPos.x > Right)
            {
                pos.x = Right;

            }
            if (playerPos.x < Left)
            {
                pos.x = Left;

            }
            return pos;
        }

        // Update is called once per frame
        void Update()
        {
            if (Target && _camera)
            {
                var point = _camera.WorldToViewportPoint(Target.position);
                // Delta is the world offset between the target and the desired viewport point at
                // the target's depth; adding it to the camera position puts the target on that
                // point.
                var delta = Target.position - _camera.ViewportToWorldPoint(new Vector3(CameraX, CameraY, point.z));
                var destination = transform.position + delta;

                // Velocity must persist between calls for SmoothDamp to ease, and DampTime sets
                // roughly how long the camera takes to catch up.
                var target = Vector3.SmoothDamp(transform.position, destination, ref velocity, DampTime);

                // A bound of magnitude 0.0001 or less counts as unset. When a step would cross an
                // active bound, that axis keeps its current value instead of snapping to the
                // bound: with Right 9.25, camera x 9.2 and a step to 9.3, x stays at 9.2.
                if (Math.Abs(Top) > 0.0001 && target.y > Top)
                {
                    target.y = transform.position.y;
                }

                if (Math.Abs(Bottom) > 0.0001 && target.y < Bottom)
                {
                    target.y = transform.position.y;
                }

                if (Math.Abs(Left) > 0.0001 && target.x < Left)
                {
                    target.x = transform.position.x;
                }

                if (Math.Abs(Right) > 0.0001 && target.x > Right)
                {
                    target.x = transform.position.x;
                }


                transform.position = target;
            }

        }

        /// <summary>
        /// Start must have run and Target must be set, because _camera and Target are used here
        /// without checks.
        /// </summary>
        public void ReUpdateCamera()
        {
            var point = _camera.WorldToViewportPoint(Target.position);
            var delta = Target.position - _camera.ViewportToWorldPoint(new Vector3(CameraX, CameraY, point.z));
            var destination = transform.position + delta;

            var target = Vector3.SmoothDamp(transform.position, destination, ref velocity, DampTime);

            if (Math.Abs(Top) > 0.0001 && target.y > Top)
            {
                target.y = transform.position.y;
            }

            if (Math.Abs(Bottom) > 0.0001 && target.y < Bottom)
            {
                target.y = transform.position.y;
            }

            if (Math.Abs(Left) > 0.0001 && target.x < Left)
            {
                target.x = transform.position.x;
            }

            if (Math.Abs(Right) > 0.0001 && target.x > Right)
            {
                target.x = transform.position.x;
            }


            transform.position = target;
        }
    }
}
