/*
 * Loops the Idle clip on Spine track 0 of the SkeletonAnimation on this object; the component is
 * cached in Awake so it is ready when Start runs.
 */
using UnityEngine;


namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class WaterAnimController : MonoBehaviour
    {
        private SkeletonAnimation _skeleton;

        private void Awake()
        {
            _skeleton = GetComponent<SkeletonAnimation>();
        }

        void Start()
        {
            _skeleton.state.SetAnimation(0, "Idle", true);
        }
    }
}
