/*
 * Handles player damage: it clamps defense and max health, records deaths by cause in GameInfo,
 * and can turn a zero-health destroy into a revival. When CanDestroy runs, preview listeners fire,
 * RecoveryByLifeUp may spend a life and disable the character controller, and then post listeners
 * fire. Any refusal starts a coroutine that restores full health after four seconds. If
 * destruction goes ahead, Destroy schedules the game-over prefab before calling the base.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.UI;
using UnityEngine;
using Attribute = Brivenex.AC.Foundation.Attribute.ExposeProperty;

namespace Brivenex.AC
{
	public class PlayerDamageBehaviour : DamageBehaviour, ISupportMuiltLiftup // 这个类实现了ISupportMuiltLiftup接口，重写了基类DamageBehaviour中的一些方法，添加了一些额外的方法和属性
	{
		public float _RecoveryEffectTime = 1.5f;

		/// <summary>
		/// 当生命数减少之前
		/// </summary>
		public event EventHandler<MuiltLifeupEventArgs> OnZeroHealthPreviewLifeupReduce;

		/// <summary>
		/// 当生命数减少之后
		/// </summary>
		public event EventHandler<MuiltLifeupEventArgs> OnZeroHealthLifeupReduced;

		/// <summary>
		/// 当生命数减少之后
		/// </summary>
		public event EventHandler OnLifeUpReduced;

		protected override void Start()
		{
			base.Start( );
			{
				// 初始化玩家死亡的检查
				OnHealthChanged += AutoSaveSerialize;
				OnInjuried += PlayerOnInjured;
				OnDestroyed += PlayerDestroyed;
			}
		}

		private void PlayerOnInjured(object sender, System.EventArgs e)
		{
			// The damaged flag is set only outside the home scene group.
			if( SceneManager.Instance.CurrentGroup != (int)SceneGroup.home )
			{
				GameInfo.Instance.bDamaged = true;
			}
		}

		private void PlayerDestroyed(object sender, EventArgs.DestroyCharEventArgs e)
		{
			if( e.Firer._DamageTypeBase.Type == DamageType.Explode )
			{
				GameInfo.Instance.AddPlayerExposeDeadCount( );
			}
			else if( e.Firer._DamageTypeBase.Type == DamageType.IgnoreDefense && GetComponent<NewStatus.StatusManager>( ).HasStatus( StatusType.Poison ) )
			{
				GameInfo.Instance.AddPlayerPosionDeadCount( );
			}

			GameInfo.Instance.AddPlayerDeadCount( );
		}

		#region reviset for player
		[Attribute]
		public override float Defense                                       // 重写属性Defense，用于控制玩家的防御力
		{
			get { return _defense; }
			set
			{
				// Defense is raised to at least 2 and then capped at _maxdefense, so the cap wins
				// if it is lower. For example, value 1 becomes 2, then 1.5 if the max is 1.5.
				if( value <= 2 )
				{
					_defense = 2;
				}
				else
				{
					_defense = value;
				}

				if( _defense > _maxdefense )
				{
					_defense = _maxdefense;
				}
			}
		}

		[Attribute]
		public override float MaxHealth
		{
			get { return _maxHealth; }
			set
			{
				// Only the branch above 1 caps the value at 999, lowers CurrentHealth to fit, and
				// recomputes the near-death threshold. For example, 1200 becomes 999 and the
				// threshold becomes 999 × NearDeath.
				if( value <= 1 )
				{
					_maxHealth = 1;
				}
				else
				{
					_maxHealth = value;

					if( _maxHealth > 999 )
					{
						_maxHealth = 999;
					}

					if( CurrentHealth >= _maxHealth )
					{
						CurrentHealth = _maxHealth;
					}

					_nearDeathHealth = _maxHealth * NearDeath;
				}
			}
		}

		private void AutoSaveSerialize(object sender, HealthEventArgs e)
		{
		}
        #endregion

		protected override bool Destroy()
		{
			StartCoroutine(PlayGameOver());
			return base.Destroy( );
		}

		IEnumerator PlayGameOver()
		{
			yield return 60;
			UnityEngine.Object.Instantiate( Resources.Load( "Prefabs/Special/GameOver" ) );
        }

		protected override bool CanDestroy()
		{
			var muiltEventArgs = new MuiltLifeupEventArgs( );

			if( OnZeroHealthPreviewLifeupReduce != null )
			{
				OnZeroHealthPreviewLifeupReduce( gameObject, muiltEventArgs );
			}

			// Health is checked before and after the lifeup step because listeners or recovery may
			// have restored it, which cancels destruction.
			if( CurrentHealth > 0 )
			{
				muiltEventArgs.CanDestroy = false;
			}

			RecoveryByLifeUp( muiltEventArgs );

			if( OnZeroHealthLifeupReduced != null )
			{
				OnZeroHealthLifeupReduced( gameObject, muiltEventArgs );
			}

			if( CurrentHealth > 0 )
			{
				muiltEventArgs.CanDestroy = false;
			}

			// The recovery coroutine starts for every refusal, whether a life was spent, a
			// listener vetoed, or health is above zero.
			if( !muiltEventArgs.CanDestroy )
			{
				StartCoroutine( RecoveryCoroutine( ) );
			}

			return muiltEventArgs.CanDestroy;
		}

		IEnumerator RecoveryCoroutine()
		{
			yield return StartCoroutine(UtilHelper.WaitForSeconds(4));

			// This re-enables the controller that RecoveryByLifeUp disabled.
			CharBasicCtrl.Enabled = true;
			CurrentHealth = MaxHealth;
			GameInfo.Instance.ComeBackTolife( );
		}

		private void RecoveryByLifeUp(MuiltLifeupEventArgs e)
		{
			// A life is spent only when more than one remains. With 2 lives, 1 is left and the
			// player revives. With 1, nothing happens and destruction proceeds.
			if( CurrentLifeUp > 1 )
			{
				if( !e.CanDestroy )
				{
					return;
				}

				CurrentLifeUp--;

				if( OnLifeUpReduced != null )
				{
					OnLifeUpReduced( gameObject, System.EventArgs.Empty );
				}

				StartCoroutine( PlayerRecoveryEffect( ) );

				CharBasicCtrl.Enabled = false;
				e.CanDestroy = false;
			}
		}

		private IEnumerator PlayerRecoveryEffect()
		{
			// The effect appears after _RecoveryEffectTime, 1.5 s by default, inside the
			// four-second recovery wait.
			yield return new WaitForSeconds( _RecoveryEffectTime );

			if( RecoveryPrefab )
			{
				UnityEngine.Object.Instantiate( RecoveryPrefab, transform.position, RecoveryPrefab.transform.rotation );
			}
		}

		public override string GetFullName()
		{
			return "Brivenex.AC.PlayerDamageBehaviour";
		}

		#region ISupportMuiltLiftup

		/// <summary>
		/// This explicit interface member forwards to the inherited CurrentLifeUp.
		/// </summary>
		int ISupportMuiltLiftup.CurrentLifeUp
		{
			get { return CurrentLifeUp; }
			set { CurrentLifeUp = value; }
		}

		#endregion
    }
}
