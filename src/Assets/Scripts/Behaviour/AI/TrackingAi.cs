/*
 * Chases the combat target while it stays in line of sight, and sends the object back home after a
 * time limit. Start gets the CombatTargetFindingAi service from ServiceLocator, records the home
 * position and starts two coroutines. FindTarget raycasts toward the service's TargetPosition and
 * stores in _isValidTarget whether the first hit is an opposing object. FindTargetByVisualDistance
 * reads that flag once a second and sends PathFindingAi toward the target. The first chase starts
 * TimeoutGoBack, which sends the object home once its accumulated Timer delta reaches 14.
 * OnArriveTarget resets that clock on each arrival and decides whether to keep chasing or head
 * home.
 */
using System;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using ColliderNS;
using UnityEngine;
using CharBasic;
using Brivenex.AC.Service.AI;

namespace Brivenex.AC.Behaviour.AI
{
	/// <summary>
	/// 自动追踪目标
	/// </summary>
	public class TrackingAi : AiBase
    {
		/// <summary>
		/// 敌人视野范围距离
		/// </summary>
        public float VisualDistance = 3f;
		/// <summary>
		/// 敌人视野高度
		/// </summary>
        public float VisualHeight = 1f;
        /// <summary>
        /// Reads and writes the same field as _oriPosition, so a nonzero stored value is kept by
        /// Start instead of the spawn position.
        /// </summary>
        [SerializableProperty]
        public Vector3 OriPosition { get { return _oriPosition; } set { _oriPosition = value; } }

        /// <summary>
        /// Shared service whose TargetPosition is the point that every raycast and chase aims at.
        /// </summary>
        CombatTargetFindingAi _combatTargetFindingAi;

        /// <summary>
        /// 是否有效目标
        /// </summary>
        private bool _isValidTarget;
        /// <summary>
        /// 追踪时间计时器
        /// </summary>
        private float _trackingTimeout;
        /// <summary>
        /// Set as soon as TimeoutGoBack begins, so FindTargetByVisualDistance runs at most one
        /// timeout at a time.
        /// </summary>
        private bool _timeoutServiceRuning;
        /// <summary>
        /// 原始位置
        /// </summary>
        [SerializeField, HideInInspector]
        private Vector3 _oriPosition;

        /// <summary>
        /// 开始位置记录
        /// </summary>
        void Start()
        {
            // Registration happens only when missing, so later TrackingAi instances skip it and
            // just fetch the instance.
            if(!ServiceLocator.IsRegistered<CombatTargetFindingAi>())
                ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>();

            _combatTargetFindingAi = ServiceLocator.GetInstance<CombatTargetFindingAi>();

            // Vector3.zero counts as unset, and only then is the current spawn position taken as
            // home.
            if (_oriPosition == Vector3.zero)
            {
                _oriPosition = gameObject.transform.position;
            }
            // FindTargetByVisualDistance only reads the flag that FindTarget writes, so it acts on
            // the latest raycast result.
            StartCoroutine(FindTargetByVisualDistance());
            StartCoroutine(FindTarget());
            // Each arrival reported by the path finder goes through OnArriveTarget, which restarts
            // the chase clock.
            PathFindingAi.OnTargetArrived += OnArriveTarget;
        }

        /// <summary>
        /// Finds the target.
        /// </summary>
        /// <returns>The target.</returns>
        private IEnumerator FindTarget()
        {
            // Unity resumes a coroutine on the next frame when it yields an integer; the number is
            // not a wait length.
            yield return 2;
            while (true)
            {
                // While the component is disabled, the loop idles a frame at a time and
                // _isValidTarget keeps its last value.
                if (enabled == false)
                    yield return 4;
                else
                {
                    RaycastHit hitInfo;
                    // A miss, or a first hit on the masked layers that is not an opposing object,
                    // clears the flag, so anything of another tag in the way stops the chase.
                    if (RayCast(out hitInfo))
                    {
                        if (ValidRaycastHit(hitInfo))
                        {
                            _isValidTarget = true;
                        }
                        else
                        {
                            _isValidTarget = false;
                        }
                    }
                    else
                    {
                        _isValidTarget = false;
                    }

                    yield return 12;
                }
            }
        }
        /// <summary>
        /// Finds the target by visual distance.
        /// </summary>
        /// <returns>The target by visual distance.</returns>
        private IEnumerator FindTargetByVisualDistance()
        {
            yield return 2;
            while (true)
            {
                if (enabled == false)
                    yield return 4;
                else
                {
                    if (_isValidTarget)
                    {
                        // The target's current position is re-sent each second, so the path keeps
                        // following a moving target.
                        PathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
                        // Only the first chase starts the timeout; chases while it is running do
                        // not reset the counter.
                        if (!_timeoutServiceRuning)
                            StartCoroutine(TimeoutGoBack());
                    }
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
                }
            }
        }

        /// <summary>
        /// 超时返回原来位置
        /// </summary>
        /// <returns>The go back.</returns>
        private IEnumerator TimeoutGoBack()
        {
            // Set before the first yield, so the caller already sees it true when StartCoroutine
            // returns.
            _timeoutServiceRuning = true;
            _trackingTimeout = 0;
            while (true)
            {
                // Time is added before the yield and checked after it; at a delta of 0.02, the
                // home order comes on the 700th frame (0.02 × 700 = 14), and OnArriveTarget
                // zeroing the counter pushes that back.
                _trackingTimeout += Timer.Instance.DeltaTime;
                yield return 0;
                if (_trackingTimeout >= 14)
                {
                    // Clearing the flag lets a later valid target start a new timeout.
                    PathFindingAi.GoToPosition(OriPosition);
                    _timeoutServiceRuning = false;
                    yield break;
                }
            }
        }

        private void OnArriveTarget(object sender, System.EventArgs e)
        {
            // Every arrival restarts the timeout window from 0.
            _trackingTimeout = 0;
            RaycastHit hitInfo;
            if (RayCast(out hitInfo))
            {
                // Looks for the opposite tag: Player objects look for Enemy and any other tag
                // looks for Player; unlike ValidRaycastHit, a Boss hit here does not resume the
                // chase, and a hit of any other tag leaves the path unchanged.
                if (hitInfo.transform.CompareTag(tag.Equals("Player") ? "Enemy" : "Player"))
                {
                    PathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
                }
            }
            else
            {
                // Nothing on the masked layers within VisualDistance, so the object heads home.
                PathFindingAi.GoToPosition(OriPosition);
            }
        }

        /// <summary>
        /// Raycasts the hit.
        /// </summary>
        /// <returns><c>true</c>, if hit was raycasted, <c>false</c> otherwise.</returns>
        /// <param name="hitInfo">Hit info.</param>
        private bool RayCast(out RaycastHit hitInfo)
        {

            // The ray origin is the current position shifted by VisualHeight along -z, while x and
            // y are kept.
            Vector3 top = new Vector3(PathFindingAi.CurrentPosition.x, PathFindingAi.CurrentPosition.y, PathFindingAi.CurrentPosition.z - VisualHeight);

            // The layer mask is picked by this object's tag, so each side casts against its own
            // set of layers.
            int layerRay;
            if (this.tag.Equals("Player"))
                layerRay = 2113537;
            else
                layerRay = 2228225;
            // The ray goes from the shifted origin toward TargetPosition and stops at
            // VisualDistance, so a target farther away never counts as hit.
            bool result = Physics.Raycast(
                top,
                (_combatTargetFindingAi.TargetPosition - top).normalized,
                out hitInfo,
                VisualDistance, layerRay);
            return result;
        }

        /// <summary>
        /// 射线的检测对象是否有效
        /// </summary>
        /// <returns><c>true</c> if this instance is valid raycast hit the specified hitInfo; otherwise, <c>false</c>.</returns>
        /// <param name="hitInfo">Hit info.</param>
        private bool ValidRaycastHit(RaycastHit hitInfo)
        {
            bool result = true;
            if (this.tag.Equals("Player"))
            {
                // Player objects accept Enemy or Boss hits; objects with any other tag accept only
                // Player.
                result = hitInfo.transform.CompareTag("Enemy") || hitInfo.transform.CompareTag("Boss");
            }
            else
            {
                result = hitInfo.transform.CompareTag("Player");
            }
            return result;
        }
    }
}
