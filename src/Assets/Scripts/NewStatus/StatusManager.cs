/*
 * Keeps the list of timed statuses on one character and decides whether a new status takes effect.
 * AddStatus first rolls the probability, then checks immunity on the StatusBehaviour of the same
 * object. If a status of that type is already held, it is restarted; otherwise a clone is applied
 * and kept while it runs. RemoveStatus drops a finished entry and HasStatus looks one up by type.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 角色身上的状态管理：按概率添加状态，同类持续状态重复添加时重新计时
    /// </summary>
    [DisallowMultipleComponent]
    public class StatusManager : MonoBehaviour
    {
        private readonly StatusStruct _statusStruct = new StatusStruct();

        private CharBasicController _charBasicCtrl;

        private void Awake()
        {
            _charBasicCtrl = GetComponent<CharBasicController>();
        }

        /// <summary>
        /// 添加状态，Probability为0或不小于100时必定触发
        /// </summary>
        public void AddStatus(StatusBase data)
        {
            // Random.Range on ints returns 0 to 99. With Probability 30, rolls 0 to 29 go through,
            // a 30% chance. A Probability of 0, or of 100 or more, skips the roll entirely.
            if (data.Probability > 0 && data.Probability < 100 && Random.Range(0, 100) >= data.Probability)
            {
                return;
            }
            var statusBehaviour = GetComponent<StatusBehaviour>();
            if (statusBehaviour != null && statusBehaviour.ImmuneStatus.Contains(data.StatusType))
            {
                return;
            }
            // Only one status of each type is held. A repeat restarts the held one, and the new
            // data is neither applied nor stored.
            var current = _statusStruct.statusDatas.Find(s => s.StatusType == data.StatusType);
            if (current != null)
            {
                current.Reset();
                return;
            }

            var status = (StatusBase)data.Clone();
            status.SetOwner(_charBasicCtrl);
            // Statuses whose Do returns false, that have no positive Duration, or that are neither
            // DurationStatus nor TickStatus act once and are not stored, so HasStatus never
            // reports them.
            if (status.Do() && status.Duration > 0 && (status is DurationStatus || status is TickStatus))
            {
                _statusStruct.statusDatas.Add(status);
            }
        }

        /// <summary>
        /// 移除已结束的状态
        /// </summary>
        public void RemoveStatus(StatusBase data)
        {
            _statusStruct.statusDatas.Remove(data);
        }

        public bool HasStatus(StatusType statusType)
        {
            return _statusStruct.statusDatas.Exists(s => s.StatusType == statusType);
        }
    }
}
