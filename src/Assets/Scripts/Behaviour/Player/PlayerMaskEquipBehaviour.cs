/*
 * Equips one mask prop at a time and lets the player trigger it with the RT input, running a
 * cooldown that the mask icon animation shows. Pickups arrive through OnTriggerEnter. Props backed
 * by GamePropsData are driven by CheckMaskCoroutine, which applies and later reverses bonus
 * effects. Other mask props go through OnTriggerEnterNew and CheckNewMaskCoroutine, which call the
 * prop's own Do and Undo. Both paths drop the old mask at the player's position, keep a single
 * checking coroutine in _cor and refresh the icon, while Update counts CurrentCd down each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.PersistentData;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Player
{
	/// <summary>
	/// 人物面具装备行为
	/// </summary>
	public class PlayerMaskEquipBehaviour : Base.CharBasicBehaviour
	{
		[HideInInspector, SerializeField]
        private float _currentCd;

		[SerializeField, HideInInspector]
		private float _coolDownTime = 3f;

		/// <summary>
		/// True while a GamePropsData mask's bonuses are applied; UnUsedMask clears it and reverses
		/// them.
		/// </summary>
		private bool _isActiveMask;
        public bool CanRun = true;

		//添加了道具对应的游戏物件的缓存.
		KeyValuePair<string, GameObject>? _maskPrefab;
		/// <summary>
		/// The spawned copy of the cached mask prefab, parented to the player while a mask is
		/// active and destroyed by UnUsedMask.
		/// </summary>
		GameObject _maskPrefabInstant;

		private GamePropBase _currentMask;

		private EffectManager _effectManager;

		private PlayerController _playerCtrl;

		//添加道具面具图标
		public UISpriteAnimation _spriteAnimation;
		/// <summary>
		/// The one running check coroutine; every place that starts a loop stops this one first, so
		/// two loops never poll input at once.
		/// </summary>
		IEnumerator _cor;
        private GameObject _maskEffect;

		public EventHandler OnMaskPickuped;

		public EventHandler OnMaskUsed;

		public override BasicBehaviourType BehaviourType
		{
			get { return BasicBehaviourType.MaskProps; } 
		}

		public GamePropBase CurrentMask
		{
			get { return _currentMask; }
			set { _currentMask = value; }
		}

		[ExposeProperty]
		public float CurrentCd
		{
			get { return _currentCd; }
			// Kept in 0..CoolDownTime: with CoolDownTime 3, setting 5 stores 3 and setting -0.02
			// stores 0, so Update's decrement stops at zero.
			private set
			{
				if (value < 0)
					_currentCd = 0;
				else _currentCd = value > CoolDownTime ? CoolDownTime : value;
			}
		}

		[ExposeProperty]
		public float CoolDownTime
		{
			get { return _coolDownTime; }
			// Zero or negative values are rejected with an error log, and the old value is kept.
			set
			{
				if (value <= 0)
					Debug.LogError("最大CD值不能低于0");
				else _coolDownTime = value;
			}
		}

		void Awake()
		{
			_effectManager = EffectManager.GetInstant(gameObject);
			_playerCtrl = GetComponent<PlayerController>();
		}

		void Update()
		{
			CurrentCd -= Time.deltaTime;
		}

		/// <summary>
		/// Equips a mask that is not GamePropsData. The previous mask is undone, its active bonus
		/// removed and the mask dropped at the player's position. The pickup object is destroyed
		/// before PreDo runs on the new prop.
		/// </summary>
		void OnTriggerEnterNew(GamePropBase propsItem, Collider other)
		{
			if (CurrentMask != null)
			{
				CurrentMask.Undo();
				//如果上一个面具正在被使用，则主动解除这个Bouns
				UnUsedMask();

				//缓存上一个面具，并实例下一个面具
				PropsHelper.DropGameProps(CurrentMask, gameObject.transform.position);
				_maskPrefab = null;
			}
			CurrentMask = propsItem;

			//添加一个检查协程
			if (_cor != null)
				StopCoroutine(_cor);
			_cor = CheckNewMaskCoroutine();
			StartCoroutine(_cor);

			other.enabled = false;
			Destroy(other.gameObject);

			//调用道具的预先方法
			propsItem.PreDo();

			if (OnMaskPickuped != null)
				OnMaskPickuped(gameObject, System.EventArgs.Empty);

			//载入道具面具图标
			StartCoroutine(Foundation.BaseLoader.Instance.Load(String.Format("{0}_GIF", CurrentMask.TextureId), LoadMaskSpriteAnimCompeleted));

			//解锁成就相关
			SteamStatsAndAchievements.Instance.UnlockAch(propsItem.Name);

			gameObject.GetComponent<PlayerEquipPropsBehaviour>()._uiProp.LabDisplay(CurrentMask.Name, CurrentMask.Description);
		}

		/// <summary>
		/// Callback for the icon load: shows the icon, swaps in the loaded atlas and rebuilds
		/// frames. The icon then rests on the last frame in countdown mode until MaskGIFPlay
		/// restarts it.
		/// </summary>
		void LoadMaskSpriteAnimCompeleted(GameObject go)
		{
			_spriteAnimation.gameObject.SetActive(true);
			_spriteAnimation.GetComponent<UISprite>().atlas = go.GetComponent<UIAtlas>();

			_spriteAnimation.RebuildSpriteList();
			_spriteAnimation.ResetToEnd();
			_spriteAnimation.mCountDown = true;
		}

		//添加读档面具
		public void DoMaskPicked()
		{
			// Restores a loaded mask: raises the pickup event, then loads the icon or hides it
			// when there is no mask. It restarts the check loop that matches the mask's kind, with
			// a GamePropMask getting the Do-based loop.
			if (OnMaskPickuped != null)
				OnMaskPickuped(gameObject, System.EventArgs.Empty);

			if (CurrentMask != null)
			{
				StartCoroutine(Foundation.BaseLoader.Instance.Load(String.Format("{0}_GIF", CurrentMask.TextureId), LoadMaskSpriteAnimCompeleted));
			}
			else
			{
				_spriteAnimation.gameObject.SetActive(false);
			}
			
			if (_cor != null)
				StopCoroutine(_cor);
			
			if(CurrentMask as GamePropMask != null)
				_cor = CheckNewMaskCoroutine();
			else 
				_cor = CheckMaskCoroutine();
			StartCoroutine(_cor);
		}

		public void UnDoMaskPicked()
		{
			
		}

		/// <summary>
		/// Ignores anything not on layer 16, not a prop, or not of the Mask type; masks without
		/// GamePropsData go to OnTriggerEnterNew.
		/// </summary>
		void OnTriggerEnter(Collider other)
		{
			if(other.gameObject.layer != 16)
				return;

			GamePropBase propsItem = PropsHelper.GetProps(other.gameObject);
			if (propsItem == null)
				return;

			if(propsItem.Type != (int)GamePropsType.Mask)
				return;

			GamePropsData data = propsItem as GamePropsData;
			if (data == null)
			{
				OnTriggerEnterNew(propsItem, other);
				return;
			}

			if (CurrentMask != null)
			{
				CurrentMask.Undo();
				//如果上一个面具正在被使用，则主动解除这个Bouns
				UnUsedMask();

				//缓存上一个面具，并实例下一个面具
				PropsHelper.DropGameProps(CurrentMask, gameObject.transform.position);
				_maskPrefab = null;
			}

			// Without MaskEffectData an error is logged, and the pickup stays in the scene without
			// being equipped.
			if (data.MaskEffectData == null)
			{
				Debug.LogError("面具道具未附加面具效果，请检查道具xml");
				return;
			}

			CurrentMask = propsItem;

			//添加一个检查协程
			if(_cor != null)
				StopCoroutine(_cor);
			_cor = CheckMaskCoroutine();
			StartCoroutine(_cor);

			//预实例mask的效果
			if (!string.IsNullOrEmpty(data.MaskEffectData.PrefabPath))
			{
				// Caches the prefab under Prefabs/Mask, keyed by its path, so activation can check
				// it belongs to the current mask before spawning it.
				_maskPrefab = new KeyValuePair<string, GameObject>(
				data.MaskEffectData.PrefabPath,
				Resources.Load<GameObject>(
				string.Format("Prefabs/Mask/{0}", data.MaskEffectData.PrefabPath)
				));
			}
			
			other.enabled = false;
			Destroy(other.gameObject);

			if (OnMaskPickuped != null)
				OnMaskPickuped(gameObject, System.EventArgs.Empty);

			//载入道具面具图标
			StartCoroutine(Foundation.BaseLoader.Instance.Load(String.Format("{0}_GIF", CurrentMask.TextureId), LoadMaskSpriteAnimCompeleted));

			//解锁成就相关
			SteamStatsAndAchievements.Instance.UnlockAch(propsItem.Name);

			gameObject.GetComponent<PlayerEquipPropsBehaviour>()._uiProp.LabDisplay(CurrentMask.Name, CurrentMask.Description);
		}

		/// <summary>
		/// Restarts the icon animation from its first frame; callers set mCdTime to the new
		/// cooldown just before.
		/// </summary>
		public void MaskGIFPlay()
		{
			_spriteAnimation.enabled = true;
			_spriteAnimation.ResetToBeginning();
			_spriteAnimation.Play();
		}

		/// <summary>
		/// 解除面具效果
		/// 
		/// 场景：上一个面具效果CD时间已到，但玩家一直不点击使用
		///       这时玩家获得一个新面具
		///       系统会自动解除旧面具的使用效果。
		/// </summary>
		public void UnUsedMask()
		{
			// Returns at once when nothing is active, so each pickup can call it without checking
			// first.
			if (!_isActiveMask) return;

			_isActiveMask = false;

			GamePropsData data = CurrentMask as GamePropsData;
			if (data != null)
			{
				// Passes true to UsedBonus for each bonus that activation applied with false.
				data.BonusEffectDatas.ForEach(bonus =>
				{
					_effectManager.UsedBonus(bonus, true);
				});
			}

			//如果存在面具游戏物件，则销毁他
			if (_maskPrefabInstant != null)
			{
				Destroy(_maskPrefabInstant);
				_maskPrefabInstant = null;
			}
		}

		/// <summary>
		/// 主动型面具检查协程
		/// </summary>
		/// <returns></returns>
		IEnumerator CheckNewMaskCoroutine()
		{
			// Polls once per frame; the guards skip frames while CanRun is off, no mask is set, or
			// this behaviour or the PlayerController is disabled.
			while (true)
			{
				if (!CanRun)
				{
					yield return null;
					continue;
				}
				//检查是否在【装备面具状态中】
				if (CurrentMask == null)
				{
					yield return null;
					continue;
				}

				if (!enabled || !_playerCtrl.enabled)
				{
					yield return null;
					continue;
				}

				//检查是否按下施法按钮，且当前面具是否已经过CD时间
				if (InputHelper.GetRtInput())
				{
					// Cooldown, icon, event, use count and sound all follow only when Do reports
					// success.
					bool bSuc = CurrentMask.Do();
					if (bSuc)
					{
						// The mask's own CooldownTime replaces the shared one before CurrentCd is
						// reset to it.
						CoolDownTime = (CurrentMask as GamePropMask).CooldownTime;
						CurrentCd = CoolDownTime;

						//SpriteAnimation
						_spriteAnimation.mCdTime = CoolDownTime;
						MaskGIFPlay();

						//通知使用了面具效果
						if (OnMaskUsed != null)
							OnMaskUsed(gameObject, System.EventArgs.Empty);

						//全局记录，使用过多少次面具
						GameInfo.Instance.UseMask();

						//添加武器攻击音效
						Brivenex.AC.Manager.MainSoundManager.Instance.PlaySound("Prop/UseMask", transform, false);
					}
				}

				yield return null;
			}
		}

		IEnumerator CheckMaskCoroutine()
		{
			//检查面具效果
			while (true)
			{
				if (!CanRun)
				{
					yield return null;
					continue;
				}

				//检查是否在【装备面具状态中】
				GamePropsData oldData = CurrentMask as GamePropsData;
				if (oldData == null)
				{
					yield return null;
					continue;
				}


				// The flag is seen here only after the activation below has waited out the
				// duration. This branch then ends the effect and waits out the effect cooldown
				// before input is read again.
				if (_isActiveMask)
				{
					if (oldData != null)
					{
						//当上一个面具持续时间已结束，立即解除其作用效果
						UnUsedMask();

						//在解除效果之前，添加一个撤销方法。取消不必要的效果
						CurrentMask.Undo();

						//等待冷却时间 
						yield return new WaitForSeconds(oldData.MaskEffectData.CoolDownTime);
					}

				}

				if (!enabled || !_playerCtrl.enabled)
				{
					yield return null;
					continue;
				}

				//检查是否按下施法按钮，且当前面具是否已经过CD时间
				if (InputHelper.GetRtInput() && oldData != null)
				{
					// The shown cooldown spans the active time plus the rest. With an effect
					// CoolDownTime of 5 and a Duration of 10 it is 15, matching the 10 s wait
					// below plus the 5 s wait at the top of the loop.
					float cd = oldData.MaskEffectData.CoolDownTime + oldData.Duration;
					CoolDownTime = cd;
					CurrentCd = CoolDownTime;
					_isActiveMask = true;

					//SpriteAnimation
					_spriteAnimation.mCdTime = CoolDownTime;
					MaskGIFPlay();

					//在使用时，实例面具游戏物件.并销毁之前的。
					if (_maskPrefab != null && _maskPrefabInstant == null)
					{
						// Spawns the effect prefab only if no instance exists and the cached path
						// matches this mask's effect.
						if (_maskPrefab.Value.Key.Equals(oldData.MaskEffectData.PrefabPath))
						{
							_maskPrefabInstant = Instantiate(_maskPrefab.Value.Value, gameObject.transform.position,
							_maskPrefab.Value.Value.transform.rotation) as GameObject;

							_maskPrefabInstant.transform.SetParent(gameObject.transform);
						}
					}

					// Applies every bonus with false; UnUsedMask reverses them with true.
					oldData.BonusEffectDatas.ForEach(bonus =>
					{
						_effectManager.UsedBonus(bonus, false);
					});

					//通知使用了面具效果
					if (OnMaskUsed != null)
						OnMaskUsed(gameObject, System.EventArgs.Empty);

					//添加武器攻击特效
					if (_maskEffect == null)
						StartCoroutine(Foundation.BaseLoader.Instance.Load("MaskEffect", OnLoaded));
					else
					{
						// Toggling active restarts the effect that is already loaded; its skin is
						// set to the mask's TextureId and the animation plays once.
						_maskEffect.SetActive(false);
						_maskEffect.SetActive(true);
						if (_maskEffect != null)
						{
							SkeletonAnimation ske = _maskEffect.GetComponentInChildren<SkeletonAnimation>();
							ske.skeleton.SetSkin(CurrentMask.TextureId);
							ske.state.SetAnimation(0, "animation", false);
						}
					}

					//全局记录，使用过多少次面具
					GameInfo.Instance.UseMask();

					//添加武器攻击音效
					Brivenex.AC.Manager.MainSoundManager.Instance.PlaySound("Prop/UseMask", transform, false);

					// Holds the loop for the full duration, so presses during that time are not
					// read.
					yield return new WaitForSeconds(oldData.Duration);
				}

				yield return null;
			}
		}

		/// <summary>
		/// Load callback for the first activation: instantiates the effect and sets its skin to the
		/// current mask.
		/// </summary>
		void OnLoaded(GameObject go)
		{
			_maskEffect = Instantiate<GameObject>(go);
			if (_maskEffect != null)
			{
				SkeletonAnimation ske = _maskEffect.GetComponentInChildren<SkeletonAnimation>();
				ske.skeleton.SetSkin(CurrentMask.TextureId);
			}
		}

		/// <summary>
		/// Stores the mask by name. With bSerialize, LoadData looks the prop up and returns if none
		/// is found. Otherwise it restores the mask through DoMaskPicked and re-caches the effect
		/// prefab as pickup does. Without bSerialize it only sets CurrentMask.
		/// </summary>
		public class CurMaskProperty : Data.PropertyData
		{
			public CurMaskProperty(string name, string dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerMaskEquipBehaviour castClass = rece as PlayerMaskEquipBehaviour;

				if (castClass)
				{
					if (bSerialize)
					{
						castClass.CurrentMask = Brivenex.AC.Manager.GamePropsManager.Instance.GetPropsByName(Value.ToString());
						if (castClass.CurrentMask == null)
						{
							return;
						}
						castClass.DoMaskPicked();

						//预实例mask的效果
						GamePropsData data = castClass.CurrentMask as GamePropsData;
						if (data != null)
						{
							if (!string.IsNullOrEmpty(data.MaskEffectData.PrefabPath))
							{
								castClass._maskPrefab = new KeyValuePair<string, GameObject>(
								data.MaskEffectData.PrefabPath,
								Resources.Load<GameObject>(
								string.Format("Prefabs/Mask/{0}", data.MaskEffectData.PrefabPath)
								));
							}
						}
					}
					else
					{
						castClass.CurrentMask = Brivenex.AC.Manager.GamePropsManager.Instance.GetPropsByName(Value as String);
					}
				}

			}
		}

		public class CoolDownTimeProperty : Data.PropertyData
		{
			public CoolDownTimeProperty(string name, float dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerMaskEquipBehaviour castClass = rece as PlayerMaskEquipBehaviour;
				if (castClass)
				{
					if (bSerialize)
					{
						castClass.CoolDownTime = Brivenex.AC.Helper.ConverterHelper.getFloatJson(Value);
					}
					else
					{
						castClass.CoolDownTime = (float)Value;
					}
				}

			}
		}

		/// <summary>
		/// CurrentCd goes through its clamped setter, so the value is cut to whatever CoolDownTime
		/// holds when it is applied.
		/// </summary>
		public class CurrentCdProperty : Data.PropertyData
		{
			public CurrentCdProperty(string name, float dirType)
			{
				Name = name;
				Value = (object)dirType;
			}
			public override void LoadData()
			{
				PlayerMaskEquipBehaviour castClass = rece as PlayerMaskEquipBehaviour;
				if (castClass)
				{
					if (bSerialize)
					{
						castClass.CurrentCd = Brivenex.AC.Helper.ConverterHelper.getFloatJson(Value);
					}
					else
					{
						castClass.CurrentCd = (float)Value;
					}
				}

			}
		}

		/// <summary>
		/// Saves CurrentCd, CoolDownTime and the mask's name, or an empty string when no mask is
		/// equipped.
		/// </summary>
		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new CurrentCdProperty("CurrentCd", CurrentCd));
			propertySet.addProperty(new CoolDownTimeProperty("CoolDownTime", CoolDownTime));
			
			if (CurrentMask != null)
			{
				propertySet.addProperty(new CurMaskProperty("CurMask", CurrentMask.Name));
			}
			else
			{
				propertySet.addProperty(new CurMaskProperty("CurMask", String.Empty));
			}
			return propertySet;
		}
		
		public override string GetFullName()
		{
			return "Brivenex.AC.Behaviour.Player.PlayerMaskEquipBehaviour";
		}
	}
}
