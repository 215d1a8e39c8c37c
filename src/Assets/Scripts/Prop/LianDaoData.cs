/*
 * Passive prop data. It swaps the player's ranged bullet to LianDao, adds 0.2 to firing cooling
 * and 4 to attack, and records the pick in GameInfo. Undo restores the saved prefab and subtracts
 * the same amounts.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class LianDaoData : GamePropPassive
    {
		/// <summary>
		/// Prefab path captured by Do for Undo to restore.
		/// </summary>
		private string oldWeaponPrefab;

        public override bool Do()
        {
            bool isSuccessful = base.Do();
            if (isSuccessful)
            {
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if (player == null)
					return false;
				var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
                if (rangeService != null)
                {
                    oldWeaponPrefab = rangeService.Data.BulletPrefabPath;
					rangeService.ChangeWeaponPrefab("LianDao");
                    rangeService.Data.FiringCooling += 0.2f;
                    rangeService.Data.Attack += 4;

                }
				// Recorded whenever a player exists, even when no ranged service was found.
				Manager.GameInfo.Instance.PickLianDao();
            }
            return isSuccessful;
        }

        public override void Undo()
        {
			PlayerController player = GameObject.FindObjectOfType<PlayerController>();
			if (player == null)
			{
				return;
			}
			var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
			if (rangeService != null)
            {
				rangeService.ChangeWeaponPrefab(oldWeaponPrefab);
				// Subtracting the same constants returns the values to where they were before Do,
				// for example attack 10 to 14 and back to 10.
				rangeService.Data.FiringCooling -= 0.2f;
                rangeService.Data.Attack -= 4;
            }
		}
    }
}
