/*
 * Passive prop data for the player's ranged attack. Once the base Do succeeds, it swaps the bullet
 * to PlayerMissile, makes bullets destroyable, halves their speed, doubles their release time and
 * sets the heart flag and achievement check in GameInfo. Undo restores the saved prefab and scales
 * both values back.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class HeartData : GamePropPassive
	{
		/// <summary>
		/// Prefab path saved by Do so Undo can put it back.
		/// </summary>
		private string oldWeaponPrefab;

		public override bool Do()
		{
			bool isSuccessful = base.Do();
			if (isSuccessful)
			{
				var player = GameObject.FindObjectOfType<PlayerController>();
				if (player == null)
					return false;
				var rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
				rangeService.Data.IsCanBeDestroy = true;
				oldWeaponPrefab = rangeService.Data.BulletPrefabPath;
				rangeService.ChangeWeaponPrefab("PlayerMissile");
				// Example: speed 10 and release time 0.5 become 5 and 1, and Undo returns them to
				// 10 and 0.5.
				rangeService.Data.BulletSpeed /= 2f;
				rangeService.Data.BulletReleaseTime *= 2f;
				Manager.GameInfo.Instance.bGetHeart = true;
				Manager.GameInfo.Instance.UnlockAchLvYeXianZong();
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
			PlayerRangeCombatService rangeService = player.ServiceLocator.GetInstance<Brivenex.AC.Interface.IRangeCombatService>() as PlayerRangeCombatService;
			rangeService.Data.IsCanBeDestroy = false;
			rangeService.ChangeWeaponPrefab(oldWeaponPrefab);
			rangeService.Data.BulletSpeed *= 2f;
			rangeService.Data.BulletReleaseTime /= 2f;
		}

		public override void serDo()
		{
			base.serDo();
			Do();
		}
	}
}
