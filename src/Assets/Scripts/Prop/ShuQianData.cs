/*
 * While held, this swaps the player's bullet prefab and adds _AddAttack to ranged attack. Undo
 * puts the previous prefab back and subtracts the same bonus. The previous path is saved on this
 * instance, so Undo has to run on the same object whose Do saved it. A successful pickup is also
 * reported to GameInfo.
 */
using System;
using Brivenex.AC.Controller;
using UnityEngine;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.Data;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Prop
{
	[Serializable]
	public class ShuQianData : GamePropPassive
	{

		/// <summary>
		/// Undo subtracts the current value, so changing it while the prop is active shifts the net
		/// attack; a bonus of 2 on an attack of 5 gives 7.
		/// </summary>
		public int _AddAttack = 2;

		private string oldWeaponPrefab;

		public ShuQianData()
		{

		}

		public override bool Do ()
		{
			var isDo = base.Do();

			if(isDo)
			{
                var ply = GameObject.FindObjectOfType<PlayerController>();
                if (ply == null)
                {
                    return false;
                }


				var weaponService = ply.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
				if(weaponService != null)
				{
					// The path is saved before the swap so Undo can restore it.
					oldWeaponPrefab = weaponService.Data.BulletPrefabPath;
					weaponService.ChangeWeaponPrefab("ShuQian");
					weaponService.Data.Attack += _AddAttack;
				}


				// 通知GA
				GameInfo.Instance.PickShuQian();
			}

			return isDo;
		}

		public override void Undo ()
		{
            var ply = GameObject.FindObjectOfType<PlayerController>();
            if (ply == null)
            {
                return;
            }

			var weaponService = ply.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
			if(weaponService != null)
			{
				// The path saved by the last Do on this instance is restored here.
				weaponService.ChangeWeaponPrefab(oldWeaponPrefab);
				weaponService.Data.Attack -= _AddAttack;
			}
		}


	}
}
