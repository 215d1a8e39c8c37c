/*
 * Patrols a looping list of points by driving the PathFindingAi component on the same object.
 * Start subscribes to its arrival event and sends it to the first point. Each arrival starts a
 * coroutine that may raise OnDealWithOtherThinged, waits DealTime, and then sends the object to
 * the next point. Points must hold at least one entry, since Points[0] is read in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Behaviour.AI.PathFinding;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 在多个路径点之间巡走，每到一个点处理其他事情（如种植）
    /// </summary>
    public class EnemyMultiPointAI : MonoBehaviour
    {
        /// <summary>
        /// Raised with the game object as sender, and only while EnemySet holds fewer live entries
        /// than MaxEnemyCount.
        /// </summary>
        public event EventHandler OnDealWithOtherThinged;
        public List<Vector3> Points = new List<Vector3>
        {
            new Vector3(-10, 6, 0), new Vector3(10, 6, 0), new Vector3(10, -6, 0), new Vector3(-10, -6, 0)
        };
        /// <summary>
        /// Entries destroyed elsewhere compare equal to null in Unity and are pruned before every
        /// count check.
        /// </summary>
        public List<GameObject> EnemySet = new List<GameObject>();
        public int MaxEnemyCount = 6;
        /// <summary>
        /// Seconds to wait at each point, measured in scaled Unity time by WaitForSeconds.
        /// </summary>
        public float DealTime = 2f;
        private PathFindingAi _pathFindingAi;
        /// <summary>
        /// Index of the point the next GoToNextPoint call will target.
        /// </summary>
        private int _pointIndex;

        void Start()
        {
            _pathFindingAi = GetComponent<PathFindingAi>();
            // The handler runs once per arrival and starts a new coroutine each time, so the
            // patrol only moves on after the wait.
            _pathFindingAi.OnTargetArrived += (s, t) =>
            {
                StartCoroutine(DealWithOtherThingCortoutine());
            };
            GoToNextPoint();
        }

        IEnumerator DealWithOtherThingCortoutine()
        {
            // Pruning first keeps destroyed enemies from counting toward MaxEnemyCount.
            EnemySet.RemoveAll(item => item == null);
            if (EnemySet.Count < MaxEnemyCount && OnDealWithOtherThinged != null)
            {
                OnDealWithOtherThinged(gameObject, System.EventArgs.Empty);
            }
            yield return new WaitForSeconds(DealTime);
            GoToNextPoint();
        }

        private void GoToNextPoint()
        {
            _pathFindingAi.GoToPosition(Points[_pointIndex]);
            // The index advances after the move order and wraps around; with four points the visit
            // order is 0, 1, 2, 3, 0.
            _pointIndex = (_pointIndex + 1) % Points.Count;
        }
    }
}
