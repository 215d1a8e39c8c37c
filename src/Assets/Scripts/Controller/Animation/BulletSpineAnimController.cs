/*
 * Plays a bullet's looping Idle clip on track 0 and switches to the Death clip when the parent
 * bullet reports a collision destroy.
 */
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.EventArgs;
using UnityEngine;


namespace Brivenex.AC.Controller.Animation
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public class BulletSpineAnimController : MonoBehaviour
    {
        private SkeletonAnimation _skeleton;
        private BulletController _bulletCtrl;

        private void Awake()
        {
            _skeleton = GetComponent<SkeletonAnimation>();
            _bulletCtrl = GetComponentInParent<BulletController>();
        }

        void Start()
        {
            _skeleton.state.SetAnimation(0, "Idle", true);
            _bulletCtrl.OnBulletCollisionDestroy += (o, e) =>
            {
                _skeleton.state.SetAnimation(0, "Death", true);
            };
        }


        /// <summary>
        /// Start runs only once per component, so resetting to Idle here is what makes a re-enabled
        /// bullet show Idle rather than Death.
        /// </summary>
        private void OnDisable()
        {
            _skeleton.state.SetAnimation(0, "Idle", true);
        }
    }
}
