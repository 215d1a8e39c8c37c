/*
 * Copies this component's Top, Bottom, Left and Right limits onto the first CameraFollowBehaviour
 * found in the scene. Start does this once, and Initial is public so other code can apply the
 * limits again.
 */
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{

    public class EdgeCameraLock : MonoBehaviour
    {

        /// <summary>
        /// The default limits are symmetric about zero: plus or minus 6.75 vertically and plus or
        /// minus 9.25 horizontally.
        /// </summary>
        public float Top = 6.75f;
        public float Bottom = -6.75f;
        public float Left = -9.25f;
        public float Right = 9.25f;

        void Start ()
        {
            Initial();
        }

	    public void Initial()
	    {

            CameraFollowBehaviour cameraFollow = FindObjectOfType<CameraFollowBehaviour>();
            // If the scene has no camera follower, the limits are simply not applied.
            if (cameraFollow == null)
            {

                return;
            }

            cameraFollow.Top = Top;
            cameraFollow.Bottom = Bottom;
            cameraFollow.Left = Left;
            cameraFollow.Right = Right;
        }


    IEnumerator Init()
    {
            yield return new WaitForSeconds(0.2f);

        CameraFollowBehaviour cameraFollow = FindObjectOfType<CameraFollowBehaviour>();
        if (cameraFollow == null)
        {
            yield return null;
        }

        cameraFollow.Top = Top;
        cameraFollow.Bottom = Bottom;
        cameraFollow.Left = Left;
        cameraFollow.Right = Right;
    }
    }
}
