/*
 * Fires along AimDir whenever the service can run. The coroutine checks every frame, raises enter
 * and exit combat events as aiming starts and stops, and waits FiringCooling seconds after each
 * shot. Fire turns AimDir into a signed angle from straight down for the shot service.
 */
using System;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Service.RangeCombat
{
    /// <summary>
    /// 火宝宝的远程攻击：跟随右摇杆的瞄准方向开火
    /// </summary>
    public class FireBabyRangeCombatService : RangeCombatBasicService
    {
        private bool _isCombating;

        public FireBabyRangeCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat)
            : base(charBasic, rangeCombat)
        {
        }

        public override bool IsCombating
        {
            get { return _isCombating; }
        }

        public override IEnumerator ExecuteCoroutine()
        {
            while (true)
            {
                if (CanRun && ValidFire())
                {
                    if (!_isCombating)
                    {
                        _isCombating = true;
                        RaiseOnEnterCombated();
                    }
                    if (Fire())
                    {
                        yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                    }
                }
                else if (_isCombating)
                {
                    _isCombating = false;
                    RaiseOnExitCombated();
                }
                yield return null;
            }
        }

        public override bool Fire()
        {
            RaiseOnReadyFired();
            // Right is positive and left negative: AimDir (1, 0) gives 90, (-1, 0) gives -90,
            // straight down gives 0 and straight up gives -180.
            var angle = AimDir.x > 0
                ? Vector3.Angle(Vector3.down, AimDir)
                : -Vector3.Angle(Vector3.down, AimDir);
            RangeShotService.Shot(Vector3.zero, angle);
            return true;
        }

        private bool ValidFire()
        {
            // Both components under 0.01 in size count as no aim, which stops firing and ends
            // combat.
            return Math.Abs(AimDir.x) >= 0.01 || Math.Abs(AimDir.y) >= 0.01;
        }
    }
}
