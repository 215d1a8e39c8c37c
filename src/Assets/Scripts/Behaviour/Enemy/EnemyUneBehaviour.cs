/*
 * Runs a two-stage enemy and tells listeners through events as it moves from first stage to combat
 * to second stage. Start caches components and turns ranged combat off. It fires the first-stage
 * event unless combat has already begun. It then hooks the child close-player-area trigger so that
 * entering combat calls IncreaseHP. IncreaseHP runs once: it sets health, fires the awake and
 * second-stage events, and turns ranged combat on after WaitForRangeCombatTime. An enemy loaded as
 * already second-stage skips IncreaseHP. Its second-stage setup runs straight away if the player
 * is visible; otherwise it waits for the player's visibility event.
 */
using UnityEngine;
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System.Runtime.CompilerServices;
using Brivenex.AC;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC
{
	/// <summary>
	/// 二阶段Enemy的基本Behaviour
	/// </summary>
	[SupportSceneSerialize]
	public class EnemyUneBehaviour : PropertyReceiver
	{
		/// <summary>
		/// 进入战斗的事件
		/// </summary>
		public event EventHandler OnEnemyIntoCombated;

		/// <summary>
		/// 唤醒的事件
		/// </summary>
		public event EventHandler OnEnemyAwaked;

		/// <summary>
		/// 第一阶段的事件
		/// </summary>
		public event EventHandler OnEnemyFirstStageed;

		/// <summary>
		/// 第二阶段的事件
		/// </summary>
		public event EventHandler OnEnemySecondStageed;
		
		/// <summary>
		/// 进入二阶段时设置的生命值
		/// </summary>
		[SerializeField]
		private float _increaseHealth = 10f;
		
		/// <summary>
		/// 敌人伤害行为
		/// </summary>
		private EnemyDamageBehaviour _damageBehaviour;
		
		/// <summary>
		/// 是否已经进入战斗模式
		/// </summary>
		private bool _isIntoCombat;
		
		/// <summary>
		/// 是否是第一阶段
		/// </summary>
		private bool _isFirst;
		
		/// <summary>
		/// 是否已经第一次增加生命
		/// </summary>
		private bool _isIncreaseHealth;
		
		/// <summary>
		/// 是否唤醒
		/// </summary>
		private bool _isAwake;
		
		/// <summary>
		/// 是否是二阶段以上的敌人，用于升级过程
		/// </summary>
		[HideInInspector, SerializeField]
		private bool _isInsecondStage;
		
		/// <summary>
		/// 敌人碰撞体(可能存在多个碰撞体)
		/// </summary>
		private Collider[] _collider;
		
		/// <summary>
		/// 远程攻击接口
		/// </summary>
		private IRangeCombatService _iRangeCombatService;
		
		/// <summary>
		/// 角色基本控制器
		/// </summary>
		private CharBasicController _charBasicController;

		/// <summary>
		/// 靠近玩家激活敌人对象
		/// </summary>
		private EnemyClosePlayerAreaBehaviour _enemyClosePlayerAreaBehaviour;
		
		/// <summary>
		/// 等待远程功能开启的时间
		/// </summary>
		[HideInInspector,SerializeField]
		private float _waitForRangeCombatTime = 0.4f;
		
		/// <summary>
		/// 等待远程功能开启的时间
		/// </summary>
		[ExposeProperty]
		public float WaitForRangeCombatTime
		{
			get { return _waitForRangeCombatTime; }
			set
			{
				// Any value that is not positive falls back to 0.5 rather than the field's default
				// of 0.4. For example, -1 stores 0.5.
				if (value > 0)
				{
					_waitForRangeCombatTime = value;
				}
				else
				{
					_waitForRangeCombatTime = 0.5f;
				}
			}
		}

		/// <summary>
		/// 是否二阶段以上
		/// </summary>
		[HideInInspector,ExposeProperty]
		public bool IsInsecondStage
		{
			get { return _isInsecondStage; }
			set
			{
				_isInsecondStage = value;
				// Setting true marks combat as entered and health as already raised, so IncreaseHP
				// does nothing later. Setting false only clears the flag.
				if (value)
				{
					_isIntoCombat = true;
					_isIncreaseHealth = true;

					var playerBehaviour = FindObjectOfType<PlayerController>();
                    // If the player is missing or hidden, the same two coroutines start later from
                    // OnPlayerVisible.
                    if (playerBehaviour != null && playerBehaviour.IsVisible)
                    {
                        StartCoroutine(ChangeForSecondStageCoroutine());
                        StartCoroutine(WaitForRangeCombatCoroutine());
                    }
				}
			}
		}

        private void OnPlayerVisible(object sender, System.EventArgs e)
        {
			PlayerVisibleEventArgs args = e as PlayerVisibleEventArgs;
			if (args == null) return;
            bool type = args.Data;
            // The flag is also true after IncreaseHP has run, so the coroutines start again
            // whenever the player becomes visible from then on.
            if (type && this != null && IsInsecondStage)
            {
                StartCoroutine(ChangeForSecondStageCoroutine());
                StartCoroutine(WaitForRangeCombatCoroutine());
            }
		}

        /// <summary>
        /// 增加生命
        /// </summary>
        public float IncreaseHealth
		{
			get { return _increaseHealth;}
			set
			{
				// Any value that is not positive falls back to 10. For example, 0 stores 10.
				if (value > 0)
				{
					_increaseHealth = value;
				}
				else
				{
					_increaseHealth = 10;
				}
			}
		}

		/// <summary>
		/// 注册事件
		/// </summary>
		private void Start()
		{
			var player = FindObjectOfType<PlayerController>();
			if (player != null)
            {
				// OnDestroy removes this subscription; the player holds it until then.
				player.OnPlayerVisible += OnPlayerVisible;
            }
			_damageBehaviour = GetComponent<EnemyDamageBehaviour>();
			_charBasicController = GetComponent<CharBasicController>();
			_collider = GetComponents<BoxCollider>();
			_iRangeCombatService = _charBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
			// Ranged attacks stay off from here until WaitForRangeCombatCoroutine re-enables them.
			if (_iRangeCombatService != null) _iRangeCombatService.CanRun = false;

			// When IsInsecondStage was set true before Start, _isIntoCombat is already true and
			// the first-stage event is skipped.
			if (!_isIntoCombat)
			{
				OnEnemyFirstStageedEvent();
			}
			_enemyClosePlayerAreaBehaviour = GetComponentInChildren<EnemyClosePlayerAreaBehaviour>();
			if (_enemyClosePlayerAreaBehaviour != null)
			{
				// The combat event is raised before _isIntoCombat is set, so its handlers still
				// see the flag as false. The trigger object is then destroyed.
				_enemyClosePlayerAreaBehaviour.OnClosePlayerAreaed += delegate(object o, System.EventArgs e)
				{
					OnEnemyIntoCombatedEvent();
					_isIntoCombat = true;
					Destroy(_enemyClosePlayerAreaBehaviour.gameObject);
				};
			}
			OnEnemyIntoCombated += delegate(object o, System.EventArgs e)
			{
				IncreaseHP();
				// Only trigger colliders are changed: x and y of the centre are zeroed and the
				// height grows by one. For example, a size of (1, 2, 1) becomes (1, 3, 1).
				foreach (BoxCollider item in _collider)
				{
					if (item.isTrigger)
					{
						item.center = new Vector3(0, 0, item.center.z);
						item.size = new Vector3(item.size.x, item.size.y + 1, item.size.z);
					}
				}
			};
			// Destroys the close-player-area object along with the enemy, if it still exists.
			_damageBehaviour.OnPreviewDestroy += delegate(object s, DestroyCharEventArgs t)
			{
				if (_enemyClosePlayerAreaBehaviour)
				{
					Destroy(_enemyClosePlayerAreaBehaviour.gameObject);
				}
			};
		}

		private void IncreaseHP()
		{
			// _isIncreaseHealth makes the whole body run at most once. The IsInsecondStage setter
			// also sets it, so loaded second-stage enemies never reach this body.
			if (!_isIncreaseHealth)
			{
				if (!_isAwake)
				{
					OnEnemyAwakedEvent();
					_isAwake = true;
				}
				if (_damageBehaviour != null)
				{
					// Health is set to _increaseHealth, not added to it. With the default 10, the
					// enemy enters the second stage at 10 health whatever it had before.
					_damageBehaviour.CurrentHealth = _increaseHealth;	
				}
				// If _isInsecondStage is already true, the second-stage event and the
				// ranged-combat timer are skipped here.
				if (!_isInsecondStage)
				{
					OnEnemySecondStageedEvent();
					StartCoroutine(WaitForRangeCombatCoroutine());
					_isInsecondStage = true;
				}
				_isIncreaseHealth = true;
			}
		}

		/// <summary>
		/// 等待远程攻击的激活
		/// </summary>
		/// <returns></returns>
		private IEnumerator WaitForRangeCombatCoroutine()
		{
			// After the delay, ranged combat is enabled, if the service was found in Start.
			yield return StartCoroutine(UtilHelper.WaitForSeconds(_waitForRangeCombatTime));
			if (_iRangeCombatService != null) _iRangeCombatService.CanRun = true;
		}

        /// <summary>
		/// 二阶段以上敌人的初始化过程
        /// </summary>
        /// <returns></returns>
		private IEnumerator ChangeForSecondStageCoroutine()
		{
			// Waits one frame so the event and cleanup run after the call that started this
			// coroutine has returned.
			yield return null;
			OnEnemySecondStageedEvent();
			ClearSubGameObject();
		}

		/// <summary>
		/// 清理掉子物体
		/// </summary>
		private void ClearSubGameObject()
		{
			if (_enemyClosePlayerAreaBehaviour)
			{
				Destroy(_enemyClosePlayerAreaBehaviour.gameObject);
			}
		}

		/// <summary>
		/// 进入战斗事件
		/// </summary>
		private void OnEnemyIntoCombatedEvent()
		{
			if (OnEnemyIntoCombated != null)
			{
				OnEnemyIntoCombated(gameObject, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// 唤醒事件   
		/// </summary>
		private void OnEnemyAwakedEvent()
		{
			if (OnEnemyAwaked != null)
			{
				OnEnemyAwaked(gameObject, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// 第一阶段触发事件
		/// </summary>
		private void OnEnemyFirstStageedEvent()
		{
			if (OnEnemyFirstStageed != null)
			{
				OnEnemyFirstStageed(gameObject, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// 第二阶段(增加HP)
		/// </summary>
		private void OnEnemySecondStageedEvent()
		{
			if (OnEnemySecondStageed != null)
			{
				OnEnemySecondStageed(gameObject, System.EventArgs.Empty);
			}
		}

		/// <summary>
		/// Looks the player up again instead of keeping a reference; if no player is found, nothing
		/// is unsubscribed.
		/// </summary>
		private void OnDestroy()
        {
			var player = FindObjectOfType<PlayerController>();
			if (player != null)
            {
				player.OnPlayerVisible -= OnPlayerVisible;
            }
		}

		#region PropertryInfo
		/// <summary>
		/// Serialises WaitForRangeCombatTime. LoadData writes back through the property setter, so
		/// non-positive values become 0.5.
		/// </summary>
		public class WaitForRangeCombatTimeProperty : PropertyData
		{
			public WaitForRangeCombatTimeProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var behaviour = this.rece as EnemyUneBehaviour;
				if (behaviour)
				{
					// Serialised data holds the value as JSON and needs ConverterHelper; otherwise
					// Value already holds a float and is cast directly.
					if (bSerialize)
					{
						behaviour.WaitForRangeCombatTime = ConverterHelper.getFloatJson(Value);
					}
					else
					{
						behaviour.WaitForRangeCombatTime = (float)Value;
					}
				}
			}

		}

		public class IsInsecondStageProperty : PropertyData
		{
			public IsInsecondStageProperty(string name, bool dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var behaviour = this.rece as EnemyUneBehaviour;
				if (behaviour)
				{
					// Goes through the IsInsecondStage setter, so loading true also sets the
					// combat flags and may start the second-stage coroutines.
					behaviour.IsInsecondStage = (bool)Value;
				}
			}
		}


		public class IncreaseHealthProperty : PropertyData
		{
			public IncreaseHealthProperty(string name, float dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				var behaviour = this.rece as EnemyUneBehaviour;
				if (behaviour)
				{
					if (bSerialize)
					{
						behaviour.IncreaseHealth = ConverterHelper.getFloatJson(Value);
					}
					else
					{
						behaviour.IncreaseHealth = (float)Value;
					}
				}
			}
		}
		#endregion

		public override PropertySet GetPropertySet()
		{
			// The base call is made for its side effect; the three properties are then added to
			// the inherited propertySet. Each name matches the property it restores.
			base.GetPropertySet();
			propertySet.addProperty(new WaitForRangeCombatTimeProperty("WaitForRangeCombatTime", WaitForRangeCombatTime));
            propertySet.addProperty(new IsInsecondStageProperty("IsInsecondStage", IsInsecondStage));
            propertySet.addProperty(new IncreaseHealthProperty("IncreaseHealth", IncreaseHealth));
			return propertySet;
		}

		public override string GetFullName()
		{
			// Returns the fully qualified type name as a fixed string, so it must be changed by
			// hand if the class or namespace is renamed.
			return "Brivenex.AC.EnemyUneBehaviour";
		}
	}
}
