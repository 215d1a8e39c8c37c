/*
 * Keeps each active StatusData with its elapsed seconds, and applies, times and removes it.
 * AddStatus filters by immunity and probability, then either restarts an existing entry's clock or
 * adds a new entry, tinting the character and applying Alway bonuses. Data with no bonuses is also
 * turned into a StatusBase and handed to StatusManager. Update runs a one-second tick: Tick
 * bonuses apply on each tick, Moving bonuses on ticks that follow movement, and Timeout entries
 * are dropped once their time reaches Duration. RemoveStatus undoes the tint and the Alway
 * bonuses, and AddImmuneStatus blocks a type and removes its active entries.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.Base;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brivenex.AC.Behaviour
{
    /// <summary>
    /// 角色状态行为：状态数据的添加、移除与免疫
    /// </summary>
    [DisallowMultipleComponent]
    public class StatusBehaviour : CharBasicBehaviour
    {
        /// <summary>
        /// Period of Tick triggers and of OnMovingChared.
        /// </summary>
        private const float TickTime = 1f;

        /// <summary>
        /// Kept free of duplicates by AddImmuneStatus; the ImmuneStatus property hands out this
        /// same list, not a copy.
        /// </summary>
        private readonly List<StatusType> _immuneStatus = new List<StatusType>();

        /// <summary>
        /// 生效中的状态及其已持续的时间
        /// </summary>
        private readonly Dictionary<StatusData, float> _statusTimes = new Dictionary<StatusData, float>();

        private CharBasicController _charBasicCtrl;

        private Vector3 _lastPosition;

        /// <summary>
        /// Set by any position change since the last tick and cleared on each tick.
        /// </summary>
        private bool _isMoved;

        private float _tickTime;

        /// <summary>
        /// 角色移动中，每秒触发一次
        /// </summary>
        public event EventHandler OnMovingChared;

        /// <summary>
        /// 免疫的状态
        /// </summary>
        public List<StatusType> ImmuneStatus
        {
            get { return _immuneStatus; }
        }

        public override BasicBehaviourType BehaviourType
        {
            get { return BasicBehaviourType.Status; }
        }

        private void Awake()
        {
            _charBasicCtrl = GetComponent<CharBasicController>();
            // Seeding this with the spawn position keeps the first frame from counting as a move.
            _lastPosition = transform.position;
        }

        private void Update()
        {
            var deltaTime = Timer.Instance.DeltaTime;
            // Unity's Vector3 inequality is approximate, so shifts under about 1e-5 units do not
            // count as movement.
            if (transform.position != _lastPosition)
            {
                _isMoved = true;
                _lastPosition = transform.position;
            }
            _tickTime += deltaTime;
            // Example with 0.4 s frames: the count goes 0.4, 0.8, 1.2, so it ticks on the third
            // frame and resets to 0, dropping the 0.2 overshoot.
            var isTick = _tickTime >= TickTime;
            // Captured before the reset below clears _isMoved.
            var isMovingTick = isTick && _isMoved;
            if (isTick)
            {
                _tickTime = 0;
                _isMoved = false;
            }
            if (isMovingTick && OnMovingChared != null)
            {
                OnMovingChared(this, System.EventArgs.Empty);
            }

            // Iterates a copy of the keys because RemoveStatus changes the dictionary, and
            // changing a dictionary while enumerating it directly throws.
            foreach (var data in new List<StatusData>(_statusTimes.Keys))
            {
                // && binds tighter than ||, so a Tick status fires on any tick and a Moving status
                // only on a moving tick.
                if (isTick && data.TriggerType == StatusTriggerType.Tick
                    || isMovingTick && data.TriggerType == StatusTriggerType.Moving)
                {
                    UsedEffect(data, false);
                }
                // Effects run before the clock advances, so a status that ends this frame still
                // gets its final tick.
                var time = _statusTimes[data] + deltaTime;
                _statusTimes[data] = time;
                // Only Timeout entries expire here; entries with other clear types stay until
                // RemoveStatus or AddImmuneStatus removes them.
                if (data.ClearType == StatusClearType.Timeout && time >= data.Duration)
                {
                    RemoveStatus(data);
                }
            }
        }

        public void AddImmuneStatus(StatusType statusType)
        {
            if (!_immuneStatus.Contains(statusType))
            {
                _immuneStatus.Add(statusType);
            }
            // Removal goes through RemoveStatus, so each stripped entry also has its tint and
            // Alway bonuses reversed.
            foreach (var data in new List<StatusData>(_statusTimes.Keys))
            {
                if (data.StatusType == statusType)
                {
                    RemoveStatus(data);
                }
            }
        }

        /// <summary>
        /// 添加状态，已生效的同一状态重新计时
        /// </summary>
        public void AddStatus(StatusData data)
        {
            // Null data and immune types leave everything unchanged, including any entry already
            // running.
            if (data == null || _immuneStatus.Contains(data.StatusType))
            {
                return;
            }
            // Probability 1 to 99 rolls an integer from 0 to 99: with 30, rolls 0 to 29 pass and
            // 30 to 99 reject. A Probability of 0, a negative one, or 100 and above always passes.
            if (data.Probability > 0 && data.Probability < 100 && Random.Range(0, 100) >= data.Probability)
            {
                return;
            }

            // Adding the same key again only restarts its clock, so the tint and Alway bonuses are
            // applied once per entry and undone once in RemoveStatus.
            if (_statusTimes.ContainsKey(data))
            {
                _statusTimes[data] = 0;
            }
            else
            {
                _statusTimes.Add(data, 0);
                SetAppearance(data, false);
                if (data.TriggerType == StatusTriggerType.Alway)
                {
                    UsedEffect(data, false);
                }
            }

            //没有配置加成的状态使用该类型的状态效果
            if (data.Effect == null || data.Effect.Count == 0)
            {
                // This also runs on repeat adds, so each refresh of a status without bonuses sends
                // StatusManager a new StatusBase; types not in the switch yield null and send
                // nothing.
                var status = CreateStatus(data);
                var statusManager = GetComponent<StatusManager>();
                if (status != null && statusManager != null)
                {
                    statusManager.AddStatus(status);
                }
            }
        }

        public void RemoveStatus(StatusData data)
        {
            // Data not present returns early, so removing twice, or removing data never added,
            // reverses nothing.
            if (!_statusTimes.Remove(data))
            {
                return;
            }
            if (data.TriggerType == StatusTriggerType.Alway)
            {
                UsedEffect(data, true);
            }
            SetAppearance(data, true);
        }

        private void UsedEffect(StatusData data, bool isReverse)
        {
            if (data.Effect == null || data.Effect.Count == 0)
            {
                return;
            }
            var effectManager = EffectManager.GetInstant(gameObject);
            foreach (var bonus in data.Effect)
            {
                effectManager.UsedBonus(bonus, isReverse);
            }
        }

        private void SetAppearance(StatusData data, bool isRemove)
        {
            // Skips tinting when there is no controller or no configured colour.
            if (_charBasicCtrl == null || data.Appearance == null || !data.Appearance.Color.HasValue)
            {
                return;
            }
            var color = data.Appearance.Color.Value;
            _charBasicCtrl.SetColor(new Color(color.r, color.g, color.b, color.a), isRemove);
        }

        /// <summary>
        /// Maps the status type to its StatusBase, passing Duration by constructor or property;
        /// AddHealth, AddAttack and AddSoul get no duration.
        /// </summary>
        private static StatusBase CreateStatus(StatusData data)
        {
            StatusBase status;
            switch (data.StatusType)
            {
                case StatusType.ShiHua:
                    status = new ShihuaStatus(data.Duration);
                    break;
                case StatusType.Poison:
                    status = new PosionStatus { Duration = data.Duration };
                    break;
                case StatusType.Fire:
                    status = new FireStatus(data.Duration);
                    break;
                case StatusType.Cupid:
                    status = new CupidStatus(data.Duration);
                    break;
                case StatusType.Chaos:
                    status = new ChaosStatus(data.Duration);
                    break;
                case StatusType.Fear:
                    status = new FearStatus { Duration = data.Duration };
                    break;
                case StatusType.Slow:
                    status = new SlowStatus(data.Duration);
                    break;
                case StatusType.God:
                    status = new GodModeStatus(data.Duration);
                    break;
                case StatusType.AddHealth:
                    status = new AddHealthStatus();
                    break;
                case StatusType.AddAttack:
                    status = new AddAttackStatus();
                    break;
                case StatusType.AddSoul:
                    status = new AddSoulStatus();
                    break;
                default:
                    return null;
            }
            //概率已在添加状态数据时判定
            status.Probability = 0;
            return status;
        }
    }
}
