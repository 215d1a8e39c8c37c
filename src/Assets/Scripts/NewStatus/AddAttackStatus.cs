/*
 * Gives the player a short, stacking attack boost on each Do. It finds the PlayerController in the
 * scene, adds 0.1 to its ranged combat Attack and starts a coroutine that takes the same 0.1 back
 * two seconds later. fCurAddAttack tracks the live total, and stacking stops once that total
 * reaches fTotalAddAttack.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 攻击力提升状态
    /// </summary>
    [Serializable]
    public class AddAttackStatus : ForEverStatus
    {
        private PlayerRangeCombatService _combat;
        private float fCurAddAttack = 0f;
        private float fTotalAddAttack = 10f;

        public AddAttackStatus()
        {
            StatusType = StatusType.AddAttack;
        }

        public override bool Do()
        {
            bool bBase = base.Do();
            if (bBase)
            {
                var play = GameObject.FindObjectOfType<PlayerController>();
                if (play == ((UnityEngine.Object)null))
                {
                    return false;
                }
                // The as-cast yields null when the service is not a PlayerRangeCombatService. In
                // that case no boost is applied, but Do still returns the base result.
                _combat = (play.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService);
                // With a cap of 10 and steps of 0.1, about 100 boosts can be live at once. For
                // example, three calls within two seconds give +0.3, and each 0.1 expires two
                // seconds after its own call.
                if (_combat != null&& fCurAddAttack< fTotalAddAttack)
                {
                    _combat.Data.Attack +=0.1f;
                    fCurAddAttack += 0.1f;
                    BrivenexCoroutine.StartIE( Buffer2Second());
                }
            }
            return bBase;
        }

        IEnumerator Buffer2Second()
        {
            yield return new WaitForSeconds(2f);
            if (_combat != null)
            {
                _combat.Data.Attack -= 0.1f;
                fCurAddAttack -= 0.1f;
            }
        }

    }
}
