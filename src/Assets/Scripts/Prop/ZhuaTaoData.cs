/*
 * Passive prop effect that makes the player's ranged shots penetrate and switches on the
 * WerewolfData effect, with Undo reverting both. WerewolfData's propList records that the effect
 * is active, so serDo can simply re-run Do.
 */
using System;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Prop
{

    [Serializable]
    public class ZhuaTaoData : GamePropPassive
    {
        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                // A second activation while "ZhuaTao" is still listed returns false and applies
                // nothing again.
                if (!WerewolfData.Instance.propList.Contains("ZhuaTao"))
                {
                    WerewolfData.Instance.propList.Add("ZhuaTao");
                }
                else
                {
                    return false;
                }
                var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    return false;
                }
                // Only a PlayerRangeCombatService has the penetration switch; any other range
                // combat implementation is left untouched.
                var rangeComService = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (rangeComService != null) rangeComService.SetBulletPenetrate(true);
                WerewolfData.Instance.Do();
                GameInfo.Instance.PickZhuaTao();
            }
            return ret;
        }

        public override void Undo()
        {
            var player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            // Without a player in the scene this early return also keeps the propList entry, so a
            // later Do still reports false.
            if (player == null)
            {
                return;
            }
            var rangeComService = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            if (rangeComService != null) rangeComService.SetBulletPenetrate(false);
            WerewolfData.Instance.Undo();
            WerewolfData.Instance.propList.Remove("ZhuaTao");
        }

        public override void serDo()
        {
            base.serDo();
            this.Do();
        }
    }
}
