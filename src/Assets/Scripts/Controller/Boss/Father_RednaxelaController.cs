/*
 * Boss controller that, on destruction, records the defeat in GameInfo and loads the Father_Babel
 * scene with a fade transition shortly before the damage behaviour's destroy delay ends. It also
 * exposes the current range weapon. A nested PropertyData type restores that weapon and switches
 * the range combat service's weapon when the value comes from serialized data.
 */
using Brivenex.AC.Behaviour.Other;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Controller.Boss
{
	/// <summary>
	/// Father Rednaxela boss.
	/// </summary>
	public class Father_RednaxelaController : BossController
	{
		const string nextSceneName = "Father_Babel";
		EnemyDamageBehaviour _enemyDamageBehaviour;

		RangeShotType _curWeapon = RangeShotType.Nway;
		public RangeShotType CurWeapon
		{
			get
			{
				return _curWeapon;
			}
			set
			{
				_curWeapon = value;
			}
		}
		
		protected override void Start ()
		{
			base.Start();
			_enemyDamageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour> ();
			_enemyDamageBehaviour.OnDestroyed += delegate(object s, DestroyCharEventArgs t){
				GameInfo.Instance.DefeatRednaxela();
				StartCoroutine(LoadLevelToFatherBabelCortoutine());
			};
		}

		IEnumerator LoadLevelToFatherBabelCortoutine()
		{
			// The load starts 0.3 s before the destroy delay elapses; with a 1 s delay, that is
			// after 0.7 s.
			yield return new WaitForSeconds(_enemyDamageBehaviour.DestoryDelayTime - 0.30f);
			SceneManager.Instance.LoadScreen(nextSceneName, "Transitions/SMFadeTransition");
		}
		#region CharData
		public class CurWeaponProperty : PropertyData
		{
			public CurWeaponProperty(string name, RangeShotType dir)
			{
				this.Name = name;
				this.Value = dir;
			}
			
			/// <summary>
			/// A serialized value is parsed as an int and also applied to the weapon service when
			/// that service is the Father Rednaxela one. Otherwise the value is cast directly and
			/// only stored.
			/// </summary>
			public override void LoadData()
			{
				Father_RednaxelaController boss = this.rece as Father_RednaxelaController;
				if(boss)
				{
					//To Load Weapon
					if (this.bSerialize)
					{
						boss.CurWeapon = (RangeShotType)Helper.ConverterHelper.getInt(this.Value);
						//Switch Weapom
						Brivenex.AC.Service.RangeCombat.FatherRednaxelaRangeCombatService weapom = boss.ServiceLocator.GetInstance<IRangeCombatService>() as Brivenex.AC.Service.RangeCombat.FatherRednaxelaRangeCombatService;
						if(weapom != null)
						{
							weapom.ChangeWeapon(boss.CurWeapon);
						}
					}
					else
					{
						boss.CurWeapon =  (RangeShotType)this.Value;
					}
				}
			}
		}
		#endregion CharData
	}
}
