/*
 * Boss ranged attack loop. When IsShotting is false, Fire only calls RaiseOnReadyFired and the
 * loop then waits FiringCooling seconds; the shots themselves are made by the two public Event
 * methods, which raise events whose handlers call RangeShotService.Shot at a fixed offset.
 */
using System;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Service.RangeCombat
{
    public class BossNormalCombatService : RangeCombatBasicService
    {
        public event EventHandler OnBossAwakeRangeComFireed;
        public event EventHandler OnBossRangeComFireed;

        private bool _isCombating;

        /// <summary>
        /// The handler reads this field at the moment the event fires, so changing Offset affects
        /// later shots.
        /// </summary>
        public Vector3 Offset = new Vector3(0, 6, 0);

        public BossNormalCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat)
            : base(charBasic, rangeCombat)
        {
            OnBossAwakeRangeComFireed += (s, t) =>
            {
                // The awake shot always uses (0, 3.5, 0), independent of Offset.
                RangeShotService.Shot(Vector3.zero + new Vector3(0, 3.5f, 0));
            };

            OnBossRangeComFireed += (s, t) =>
            {
                RangeShotService.Shot(Vector3.zero + Offset);
            };
        }

        public override bool IsCombating { get { return _isCombating; } }

        public override IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                if (!CanRun)
                {
                    yield return null;
                    continue;
                }
                // Fire always returns true, so every valid attempt is followed by the full
                // cooldown.
                if (ValidFire() && Fire())
                {
                    yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                }
                yield return null;
            }
        }

        public override bool Fire()
        {
            RaiseOnReadyFired();
            return true;
        }

        private bool ValidFire()
        {
            // An attempt is allowed only while IsShotting is false, so a shot in progress is never
            // interrupted by a new one.
            return !IsShotting;
        }

        public void OnBossRangeComFireedEvent()
        {
            if (OnBossRangeComFireed != null)
            {
                OnBossRangeComFireed(this, System.EventArgs.Empty);
            }
        }
        public void OnBossAwakeRangeComFireedEvent()
        {
            if (OnBossAwakeRangeComFireed != null)
            {
                OnBossAwakeRangeComFireed(this, System.EventArgs.Empty);
            }
        }
    }
}
