/*
 * A passive prop that, while active, puts a three-second petrify status on the player's ranged
 * combat service and removes it by type on Undo. Both directions reach the service through the
 * player's service locator. Neither changes anything when the player or a PlayerRangeCombatService
 * is missing. serDo runs the base restore and then adds the status again.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using UnityEngine;
using Brivenex.AC.Data;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class ShihuaData : GamePropPassive
    {
        public ShihuaData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {
                var ply = GameObject.FindObjectOfType<PlayerController>();
                if (ply == null)
                {
                    // Without a player the status cannot be applied, so failure is reported even
                    // though the base step succeeded.
                    return false;
                }

                var weaponService = ply.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if(weaponService != null)
                {
                    weaponService.AddStatus(new ShihuaStatus(3f));
                }
            }

            return isDo;
        }

        public override void Undo()
        {
            var ply = GameObject.FindObjectOfType<PlayerController>();
            if(ply == null)
            {
                return;
            }

            var weaponService = ply.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            if(weaponService != null)
            {
                // Removal goes by status type, so it clears whatever ShiHua status is present, not
                // only the one this prop added.
                weaponService.RemoveStatus(Common.StatusType.ShiHua);
            }
        }

		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}

    }
}
