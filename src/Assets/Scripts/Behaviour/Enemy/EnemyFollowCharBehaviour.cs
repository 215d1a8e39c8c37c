/*
 * Moves an enemy toward a target every frame until it is within IntervalDistance, using the
 * scene's PlayerController as the target when none is assigned. Awake fills in the target. Start
 * then fetches an optional ProphetSpineAnimController from the children and launches the follow
 * coroutine. The coroutine steps the position and publishes IsMoving for other code to read.
 */
using Assets.Scripts.Controller.Animation.Boss;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using System.Collections;
using UnityEngine;
namespace Assets.Scripts.Behaviour.Enemy
{
    /// <summary>
    /// Enemy跟随玩家移动.
    /// </summary>
    public class EnemyFollowCharBehaviour : MonoBehaviour
    {
        public GameObject FollowTarget;
        /// <summary>
        /// 规定的间隔距离.
        /// </summary>
        public float IntervalDistance = 8f;

        /// <summary>
        /// 能否跑.
        /// </summary>
        public bool CanRun = true;

        private ProphetSpineAnimController _prophetSpineAnimController;

        public bool IsMoving { get; set; }

        private void Awake()
        {
            // Runs in Awake so the target is resolved before Start checks it.
            if (FollowTarget == null)
            {
                FollowTarget = FindObjectOfType<PlayerController>().gameObject;
            }
        }

        private void Start()
        {
            if (FollowTarget == null)
            {
                // Without a target the coroutine is never started, so the enemy stays still and
                // IsMoving stays false.
                this.LogError("FollowTarget should not be null!");
                return;
            }
            _prophetSpineAnimController = GetComponentInChildren<ProphetSpineAnimController>();

            StartCoroutine(FollowTargetCortoutine());
        }

        private IEnumerator FollowTargetCortoutine()
        {
            // Polls enabled, so disabling the component ends the loop for good; Start does not run
            // again on re-enable.
            while (enabled)
            {
                // An int yield is a one-frame wait, so while CanRun is false the loop idles frame
                // by frame and leaves position and IsMoving untouched.
                if (!CanRun)
                {
                    yield return 2;
                }
                else
                {
                    yield return null;
                    var distance = Vector3.Distance(gameObject.transform.position, FollowTarget.transform.position);

                    if (distance > IntervalDistance)
                    {
                        IsMoving = true;
                        // Each axis moves on its own by up to 5 units per second, and z is forced
                        // to 0. At deltaTime 0.02 each axis closes by at most 0.1, so a diagonal
                        // step can exceed 0.1 in total.
                        transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, FollowTarget.gameObject.transform.position.x, 5 * Time.deltaTime),
                                Mathf.MoveTowards(transform.position.y, FollowTarget.gameObject.transform.position.y, 5 * Time.deltaTime), 0);

                        if (_prophetSpineAnimController != null)
                        {
                            _prophetSpineAnimController.PlayIdle();
                        }
                    }
                    else
                    {
                        IsMoving = false;
                    }
                }
            }
        }
    }
}
