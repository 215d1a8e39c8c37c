/*
 * Manages the player's props: picking them up on trigger contact, applying or reversing their
 * effects, and using the active prop and bombs. OnTriggerEnter sends GamePropsData props through
 * type-specific effect methods and hands every other prop type to OnTriggerEnterNew, where the
 * prop applies itself through PreDo and Do. The three coroutines started in Start poll input once
 * per frame, and each is gated by CanRun, this component's enabled flag and the PlayerController's
 * enabled flag. GetPropertySet writes out money, bombs, passive prop names and the active prop
 * name, and the nested PropertyData classes restore them.
 */
using System;
using System.Collections;
using System.Linq;
using log4net;
using ABrivenex.AC.Manager;
using Newtonsoft.Json.Linq;
using Brivenex.AC.Base;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Controller.Magic;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using Brivenex.AC.UI;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Player
{
	/// <summary>
	/// RequireComponent makes Unity add these components, which Awake and Start then fetch with
	/// GetComponent.
	/// </summary>
	[RequireComponent(typeof(DrainSoulBehaviour))]
	[RequireComponent(typeof(PlayerController))]
	[RequireComponent(typeof(StatusBehaviour))]
	[RequireComponent(typeof(DamageBehaviour))]
	public sealed class PlayerEquipPropsBehaviour : CharBasicBehaviour
    {

	    #region Field
	    private DrainSoulBehaviour _drainSoulBehaviour;

	    private PlayerController _playerController;

	    private StatusBehaviour _statusBehaviour;

	    /// <summary>
	    /// Serialized but hidden in the inspector. Only the older active-prop loop,
	    /// CheckPropsActiveCoroutine, reads this flag.
	    /// </summary>
	    [SerializeField]
	    [HideInInspector]
	    private bool _canUsedActiveProps = true;

	    /// <summary>
	    /// Set when an active prop fires. On its next pass after the one-second wait,
	    /// CheckPropsActiveCoroutine reverses _usedActiveProps and clears this flag, so activation
	    /// effects last roughly that long.
	    /// </summary>
	    private bool _isActiveProps;

	    /// <summary>
	    /// Holds the data whose effects were applied on activation, so that UnUsedProps reverses
	    /// exactly that prop even if CurrentActiveProps has since changed.
	    /// </summary>
	    private GamePropsData _usedActiveProps;

	    private IRangeCombatService _rangeCombatService;

	    private EffectManager _effectManager;
	    #endregion

	    #region UnitySerialize
	    [HideInInspector]
		[SerializeField]
		private int _money;
		[SerializeField]
		[HideInInspector]
		private int _bomb;
		//主动道具
		private GamePropBase _currentActiveProps;
		[SerializeField]
		[HideInInspector]
		private PassivePropList _passiveItemBag;
		#endregion

		#region FiledReference
		//大炮预制体
		public GameObject BombPropsPrefab;
		/// <summary>
		/// Shows the name and description of every typed prop the player touches, whether or not
		/// the prop was taken.
		/// </summary>
		public UIProp _uiProp;
		/// <summary>
		/// Only one of these two receives passive prop names. The choice is made by comparing
		/// _curLanguage with SystemLanguage.Chinese.ToString().
		/// </summary>
		public PropShowUI propPauseUI_Chinese;
		public PropShowUI propPauseUI_English;
		#endregion

		#region Setting

		/// <summary>
		/// Used only for Gold special props, where it multiplies the value before rounding up.
		/// </summary>
		public int MoneyScale = 1;

		//开启轮询及使用道具权限
		public bool CanRun = true;

		/// <summary>
		/// Set once in Awake from UtilHelper.GetStreamSystemLanguage, with Chinese passed in.
		/// </summary>
		private string _curLanguage;
		#endregion

		#region Event
		//拾取道具事件（拾取被动或者特殊道具判定为成功）
		//bool 是否生效
		public event EventHandler<GamePropsPickEventArgs> OnGamePropsPicked;
		//使用主动道具 
		public event EventHandler<GamePropsEventArgs> OnActiveGamePropsUsed;
		//使用炸弹
		public event EventHandler OnBombUsed;
		#endregion

		/// <summary>
		/// When true, AttackCycleRange multiplies the spawned MagicController's Attack by 1.5.
		/// </summary>
		private bool _isDoubleEffect;

		public bool IsDoubleEffect
		{
			get { return _isDoubleEffect; }
			set { _isDoubleEffect = value; }
		}

		private string _propsTextureID;

	    [ExposeProperty]
	    public PassivePropList PassiveItemsBag
	    {
	        get { return _passiveItemBag; }
	        set { _passiveItemBag = value; }
	    }

	    public GamePropBase CurrentActiveProps
	    {
	        get { return _currentActiveProps; }
	        set { _currentActiveProps = value; }
	    }

		public string PropsTextureID
		{
			// Refreshes the cached id from the active prop whenever one is held. With no active
			// prop it returns whatever value was last cached or assigned.
			get 
			{ 
				if(CurrentActiveProps!=null)
					_propsTextureID = CurrentActiveProps.TextureId;

				return _propsTextureID; 
			}
			set { _propsTextureID = value; }
		}

	    [ExposeProperty]
		public int Money
		{
			get { return _money; }
			// Values above 99 are stored as 99; for example, 120 becomes 99. Values of 99 or less,
			// including negatives, are stored unchanged.
			set
			{
				if (value > 99)
				{
					_money = 99;
				}
				else
				{
					_money = value;
				}

			}
		}
		[ExposeProperty]
		public int Bomb
		{
			get { return _bomb; }
			// Uses the same 99 ceiling as Money, and lower values pass through unchanged.
			set
			{
				if(value > 99)
				{
					_bomb = 99;
				}
				else
				{
					_bomb = value;
				}
				
			}
		}

		[ExposeProperty]
		public bool CanUsedActiveProps
		{
			get { return _canUsedActiveProps; }
			set { _canUsedActiveProps = value; }
		}

		public sealed override BasicBehaviourType BehaviourType
		{
			get { return BasicBehaviourType.EquipProps; }
		}

		/// <summary>
		/// Scans the passive bag in order for a prop whose Name is "1076" and stops at the first
		/// match. An empty bag returns false.
		/// </summary>
		public bool IsContainBableMask()
		{
			bool flag = false;
            foreach (GamePropBase item in PassiveItemsBag.propList)
			{
				if (item.Name == "1076")
				{
					
					flag = true;
					break;
				}
			}

			return flag;
		}

		#region UnityFunc
		private void Awake()
		{
		    // A new bag replaces whatever list was serialized on the component before Start runs
		    // or any pickup happens.
		    PassiveItemsBag = new PassivePropList();	
		    _effectManager = EffectManager.GetInstant(gameObject);
			_statusBehaviour = gameObject.GetComponent<StatusBehaviour>();
			_curLanguage = UtilHelper.GetStreamSystemLanguage(SystemLanguage.Chinese);
		}

		private void Start()
		{
			_drainSoulBehaviour = gameObject.GetComponent<DrainSoulBehaviour>();
			_playerController = gameObject.GetComponent<PlayerController>();
			// Resolved after _playerController is fetched. UsedProps skips combat statuses while
			// this is null.
			_rangeCombatService = _playerController.ServiceLocator.GetInstance<IRangeCombatService>();
			StartCoroutine(CheckBombCoroutine());
			StartCoroutine(CheckPropsActiveCoroutine());
            StartCoroutine(CheckNewPropsActiveCoroutine());
		}

	    /// <summary>
	    /// Pickup path for props that are not GamePropsData. flag marks the prop as taken, and an
	    /// unknown Type returns before any UI update or event.
	    /// </summary>
	    private void OnTriggerEnterNew(GamePropBase propsItem, Collider other)
	    {
	        bool flag = false;
	        switch (propsItem.Type)
	        {
	            // Any previously held active prop is dropped at the player's position before it is
	            // replaced, so only one active prop is held at a time.
	            case (int)(GamePropsType.Active):
                    if (CurrentActiveProps != null)
                    {
                        //旧主动道具掉落
                        PropsHelper.DropGameProps(CurrentActiveProps, gameObject.transform.position);
                    }
                    CurrentActiveProps = propsItem;
		            flag = true;
                    break;
	            case (int)(GamePropsType.Passive):
	                GamePropPassive passive = propsItem as GamePropPassive;
	                // A passive prop already in the bag is added and applied again only when
	                // IsCanReDo is true. flag is still set either way, so the pickup object is
	                // consumed.
	                bool okFlag = PassiveItemsBag.propList.Contains(propsItem);
	                if (okFlag)
	                {
	                    if (passive.IsCanReDo)
	                    {
	                        PassiveItemsBag.propList.Add(propsItem);
	                        propsItem.Do();
	                    }
	                }
	                else
	                {
	                    PassiveItemsBag.propList.Add(propsItem);
	                    propsItem.Do();
	                }
		            flag = true;
                    if (_curLanguage == SystemLanguage.Chinese.ToString())
                    {
                        propPauseUI_Chinese.AddPropID(propsItem.Name);
                    }
                    else
                    {
                        propPauseUI_English.AddPropID(propsItem.Name);
                    }
                    break;
	            // Special and Servant props are consumed here, and PreDo below is the only effect
	            // they receive.
	            case (int)(GamePropsType.Special):
	                {
	                    flag = true;

	                    break;
	                }
	            case (int)(GamePropsType.Servant):
	                {
	                    flag = true;
	                    break;
	                }
	            default:
	                return;
	        }

	        if (flag)
	        {
	            // The collider is disabled before Destroy, which is deferred to the end of the
	            // frame, so the same pickup cannot trigger again in the meantime.
	            other.enabled = false;
	            Destroy(other.gameObject);
	            propsItem.PreDo();
                SteamStatsAndAchievements.Instance.UnlockAch(propsItem.Name);
	        }
            //显示A键提示

            _uiProp.LabDisplay(propsItem.Name, propsItem.Description);

	        // Fires for every typed prop that reaches this point, and the flag argument tells
	        // subscribers whether the prop was taken.
	        if (OnGamePropsPicked != null)
	        {
	            OnGamePropsPicked(gameObject, new GamePropsPickEventArgs(propsItem, flag));
	        }
	    }

		//碰物理体
		private void OnTriggerEnter(Collider other)
		{
			//只判断道具层
			if (other.gameObject.layer != 16) return;

		    // Objects carrying no prop data are ignored.
		    GamePropBase gameProps = PropsHelper.GetProps(other.gameObject);
		    if (gameProps == null) return;
		    bool flag = false;
		    // Any prop that is not GamePropsData is handled by OnTriggerEnterNew.
		    GamePropsData gamePropsData = gameProps as GamePropsData;
            if (gamePropsData == null)
		    {
		        //新的道具系统处理
		        OnTriggerEnterNew(gameProps,other);
		        return;
		    }
            //道具类型
			switch ((GamePropsType)gameProps.Type)
			{
				case GamePropsType.Active:
					// An active prop with no ActivePropsEffectData is rejected before the held
					// prop is dropped. The current one is kept, and no UI update or event follows.
					if (gamePropsData.ActivePropsEffectData == null)
					{
						LoggerEx.LogWarning(this,"主动道具数据不能为空");
						return;
					}
					if (CurrentActiveProps != null)
					{
						//旧主动道具掉落
						PropsHelper.DropGameProps(CurrentActiveProps, gameObject.transform.position);
					}
                    CurrentActiveProps = gameProps;
					flag = true;
					break;
				case GamePropsType.Passive:
					// Passive effects are applied through UsedProps at pickup. A duplicate is
					// added and applied again only when IsCanReDo is true.
					bool okFlag = PassiveItemsBag.propList.Contains(gameProps);
					if (okFlag)
					{
						if (gamePropsData.IsCanReDo)
						{
							//可以重复拾取的道具再次塞入包中
						    PassiveItemsBag.propList.Add(gameProps);
							UsedProps(gamePropsData);
						}
					}
					else
					{
						//添加入包中的同时触发被动道具效果
					    PassiveItemsBag.propList.Add(gameProps);
						UsedProps(gamePropsData);
					}
					flag = true;
                    if (_curLanguage == SystemLanguage.Chinese.ToString())
					{
						propPauseUI_Chinese.AddPropID(gameProps.Name);
					}
					else
					{
						propPauseUI_English.AddPropID(gameProps.Name);
					}
					break;
				case GamePropsType.Special:
					// When SpecialEffectData is null, flag stays false: the object remains in the
					// scene, but the label still shows and the event still fires with false.
					if (gamePropsData.SpecialEffectData != null)
					{
						UsedSpecialProps(gamePropsData.SpecialEffectData);
						flag = true;
					}
					
					break;
				case GamePropsType.Servant:
					{
						// Servant props are always consumed, even when ServantData is null and
						// nothing spawns.
						ServantInitial(gamePropsData.ServantData);
						flag = true;
					}
					break;
				default:
					return;
			}

			if (flag)
			{
				other.enabled = false;
				Destroy(other.gameObject);
				// Plays a pickup effect named after the MainEffect enum value. None plays nothing.
				Appearance((PropsMainEffectType)gamePropsData.MainEffect);
				SteamStatsAndAchievements.Instance.UnlockAch(gameProps.Name);
			}

			_uiProp.LabDisplay(gameProps.Name,gameProps.Description);

			//info:传出去道具数据

			if (OnGamePropsPicked != null)
			{
				OnGamePropsPicked(gameObject, new GamePropsPickEventArgs(gameProps, flag));
			}
		}

		private void Appearance(PropsMainEffectType type)
		{
			if (type == PropsMainEffectType.None) return;

			string effect = type.ToString();
			// The enum member's name is passed as the asset key to BaseLoader.Load, placed at the
			// player's position.
			StartCoroutine(Foundation.BaseLoader.Instance.Load(effect,transform.position));
		}


		/// <summary>
		/// Applies a prop's effects in this order: bonuses through EffectManager, attack effects, a
		/// status on the player, then a status on ranged combat. It runs at pickup for passive
		/// props and on activation for active props. UnUsedProps reverses the bonus and status
		/// parts.
		/// </summary>
		public void UsedProps(GamePropsData props)
		{
			if (props == null)
			{
				LoggerEx.LogWarning(this,"道具数据为空，不能使用道具");
				return;
			}
			//加成道具
			UsedBonusProps(props);
			//攻击道具,攻击分为拾取即生效的攻击，与需要手动添加的攻击（全屏直接生效，范围需要添加特效）
			UsedAttackProps(props);
			//拾取道具状态
			if (props.StatusTargetParent != null)
			{

				StatusData status = props.StatusTargetParent;
				// For props whose Type is 2, a Tick trigger is replaced with Alway before the
				// status is added.
				if (props.Type == 2 && status.TriggerType == StatusTriggerType.Tick)
				{
					LoggerEx.LogWarning(this,"道具包含状态不应该为Tick  "+props);
					status.TriggerType = StatusTriggerType.Alway;
				}
				if (_statusBehaviour != null)
				{
					_statusBehaviour.AddStatus(status);
				}

			}
			//攻击道具状态
			if (props.StatusTargetCombat != null)
			{
				if (_rangeCombatService != null)
					_rangeCombatService.AddStatus(props.StatusTargetCombat);
				
			}
		}
		/// <summary>
		/// 主要用于反向效果,丢弃了道具
		/// </summary>
		/// <param name="props"></param>
		public void UnUsedProps(GamePropsData props)
		{
			if (props == null)
			{
				LoggerEx.LogWarning(this, "道具数据为空，不能反使用道具");
				return;
			}

			UsedBonusProps(props, true);
			if (props.StatusTargetParent != null)
			{
				if (props.StatusTargetParent.ClearType ==  StatusClearType.None)
				{
					_statusBehaviour.RemoveStatus(props.StatusTargetParent);
				}
			}
			if (props.StatusTargetCombat != null)
			{

				_rangeCombatService.RemoveStatus(props.StatusTargetCombat);
			}


		}


		//只处理当前主动道具
		private IEnumerator CheckPropsActiveCoroutine()
		{
			// Runs once per frame. Each pass first undoes the previous activation, so an
			// activation's effects last from firing, through the one-second wait, until the next
			// pass.
			while (true)
			{
				if (!CanRun)
				{
					yield return null;
					continue;
				}

				// This is null for new-system props, which CheckNewPropsActiveCoroutine handles
				// instead.
				GamePropsData oldData = CurrentActiveProps as GamePropsData;

                if (oldData == null && !_isActiveProps)
                {
                    yield return null;
                    continue;
                }

			    //info 已经激活道具
				if (_isActiveProps)
				{
					// The reversal runs even after the prop has been dropped or replaced, because
					// it uses the stored _usedActiveProps.
					if (_usedActiveProps != null)
					{
						//减属性
						UnUsedProps(_usedActiveProps);
					}
					//不管减属性更换还是减属性消失道具都视为没使用
					_isActiveProps = false;
				}
				//是否开启轮询或玩家实力不存在
				if (!enabled || !_playerController.enabled)
				{
					yield return null;
					continue;
				}
				// Fires on the LT input, but only while CanUsedActiveProps allows it and a prop is
				// held.
				if (CanUsedActiveProps && InputHelper.GetLtInput() && CurrentActiveProps != null)
				{
					if (_isActiveProps)
					{
						yield return null;
						continue;
					}
					if (oldData != null && oldData.AttackEffectData != null)
					{
						// Attack props without full-screen range need the right stick outside its
						// dead zone. Otherwise a message box shows string "1517", and no soul is
						// spent.
						if (!ValidAttackPropsUse(oldData))
						{
						    UIMessageBox.Instance.MessageBox(LoadLanguage.Instance.GetString("1517"));
							yield return null;
							continue;
						}
					}

					// Activation proceeds only when UsedSoul returns true for the prop's NeedSoul
					// cost. The event and sound come before the effects are applied.
					if (oldData != null && _drainSoulBehaviour.UsedSoul(oldData.ActivePropsEffectData.NeedSoul))
					{
						_isActiveProps = true;
						_usedActiveProps = oldData;

						if (OnActiveGamePropsUsed != null)
						{
							OnActiveGamePropsUsed(gameObject,new GamePropsEventArgs(CurrentActiveProps));
						}
						MainSoundManager.Instance.PlaySound("Prop/UseActiveProp", this.transform, false);
						UsedProps(oldData);

						//有特效预制体才加载
						if (!string.IsNullOrEmpty(oldData.ActivePropsEffectData.ActiveSpecialPrefabPath))
						{
							// Paths containing "ScreenEffect" spawn at the world origin instead of
							// at the player.
							if (!oldData.ActivePropsEffectData.ActiveSpecialPrefabPath.Contains("ScreenEffect"))
							{
								StartCoroutine(Foundation.BaseLoader.Instance.Load(oldData.ActivePropsEffectData.ActiveSpecialPrefabPath,transform.position));
							}
							else
							{
								StartCoroutine(Foundation.BaseLoader.Instance.Load(oldData.ActivePropsEffectData.ActiveSpecialPrefabPath, new Vector3(0f,0f,0f)));
							}
						}
					    // The one-second wait runs as a coroutine on the PlayerController and is
					    // yielded on, which blocks repeat activations for that time.
					    yield return _playerController.StartCoroutine(UtilHelper.WaitForSeconds(1));
					}
				}
			    yield return null;
			}
		}

        /// <summary>
        /// Counterpart loop for GamePropActive props. It calls Do on the prop instead of applying
        /// data, and it has no reversal step. Unlike the older loop, it does not consult
        /// CanUsedActiveProps.
        /// </summary>
        private IEnumerator CheckNewPropsActiveCoroutine()
	{
	    while (true)
	    {
	        if (!CanRun)
	        {
	            yield return null;
	            continue;
	        }
	        GamePropActive newData = CurrentActiveProps as GamePropActive;

	        if (newData == null)
	        {
	            yield return null;
	            continue;
	        }
            //是否开启轮询或玩家实力不存在
	        if (!enabled || !_playerController.enabled)
	        {
	            yield return null;
	            continue;
	        }
            //新道具系统值处理
	        if (InputHelper.GetLtInput()&& CurrentActiveProps != null && CurrentActiveProps.CanDo()&&_drainSoulBehaviour.UsedSoul(newData.NeedSoul))
	        {

	            // Because && short-circuits, soul is requested only after CanDo passes, so a prop
	            // that cannot act costs nothing.
	            CurrentActiveProps.Do();
	            if (OnActiveGamePropsUsed != null)
	            {
	                OnActiveGamePropsUsed(gameObject, new GamePropsEventArgs(CurrentActiveProps));
	            }
	            MainSoundManager.Instance.PlaySound("Prop/UseActiveProp", this.transform, false);
	            yield return _playerController.StartCoroutine(UtilHelper.WaitForSeconds(1));
	        }
	        yield return null;
	    }
	}
		/// <summary>
		/// While the Bomb button is held and at least one bomb remains, a bomb spawns at the player
		/// every 0.6 seconds. For example, with 3 bombs a long hold spends all three in about 1.2
		/// seconds plus a few frames.
		/// </summary>
		private IEnumerator CheckBombCoroutine()
		{
			while (true)
			{
				if (!CanRun)
				{
					yield return null;
					continue;
				}
				//是否开启轮询或玩家实力不存在
				if (!enabled || !_playerController.enabled)
				{
					yield return null;
					continue;
				}

				//按下Ryb
				if (Input.GetButton("Bomb") && Bomb >= 1)
				{
					Instantiate(BombPropsPrefab, new Vector3(transform.position.x, transform.position.y, transform.position.z), BombPropsPrefab.transform.rotation);
					Bomb--;
					if (OnBombUsed != null)
						OnBombUsed(this,System.EventArgs.Empty);
					yield return _playerController.StartCoroutine(UtilHelper.WaitForSeconds(0.6f));
				}
				// Yielding a plain value waits one frame, just as yield return null does.
				yield return 1;
			}
		}

		#endregion

		#region Method
		/// <summary>
		/// Only the Gold and Bomb types have an effect, and nothing happens once the counter is at
		/// 99. For example, with Value 2.3 and MoneyScale 1, the rounded-up amount is 3: Money at
		/// 98 becomes 99 through the clamp, while GameInfo.AddMoney is passed 3.
		/// </summary>
		private void UsedSpecialProps(SpecialEffectData effectData)
		{
			switch ((SpecialGamePropsType)effectData.Type)
			{
				case SpecialGamePropsType.Gold:
					if (Money >= 99)
					{
						break;
					}
					Money += Mathf.CeilToInt(effectData.Value * MoneyScale);
					GameInfo.Instance.AddMoney(Mathf.CeilToInt(effectData.Value * MoneyScale));
					break;
				case SpecialGamePropsType.Bomb:
					if (Bomb >= 99)
					{
						break;
					}
					// Bomb amounts are rounded up without applying MoneyScale.
					Bomb += Mathf.CeilToInt(effectData.Value);
					GameInfo.Instance.AddBomb(Mathf.CeilToInt(effectData.Value));
					break;
			}
		}

		/// <summary>
		/// 作用于状态行为器
		/// </summary>
		/// <param name="props"></param>
		/// <param name="isReverse"></param>
		private void UsedBonusProps(GamePropsData props,bool isReverse = false)
		{
			if (props == null)
			{
				LoggerEx.LogWarning(this,"道具信息不能为空");
				return;
			}
			if (props.BonusEffectDatas == null || !props.BonusEffectDatas.Any()) return;

			foreach (BonusEffectData bonus in props.BonusEffectDatas)
			{
				_effectManager.UsedBonus(bonus,isReverse);
			}
		}
		/// <summary>
		/// 攻击道具是否能被使用
		/// </summary>
		/// <param name="props"></param>
		/// <returns></returns>
		private bool ValidAttackPropsUse(GamePropsData props)
		{
			if (props == null)
			{
				LoggerEx.LogWarning(this,"道具信息不能为空");
				return false;
			}
			if (props.AttackEffectData == null) return false;
			if (props.AttackEffectData.RangeType == RangeType.Full)
				return true;
			float x = Input.GetAxis("Right-Horizontal");
			float y = Input.GetAxis("Right-Vertical");
			if (Mathf.Abs(y) < 0.1 && Mathf.Abs(x) < 0.1)
				return false;
			return true;
		}
		/// <summary>
		/// 攻击道具
		/// </summary>
		/// <param name="props"></param>
		private void UsedAttackProps(GamePropsData props)
		{
			if (props == null)
			{
				LoggerEx.LogWarning(this,"道具信息不能为空");
				return;
			}
			if (props.AttackEffectData == null) return;
			if (props.AttackEffectData.RangeType == RangeType.Full)
			{
				AttackFullRange(props);
				return;
			}

			float x = Input.GetAxis("Right-Horizontal");
			float y = Input.GetAxis("Right-Vertical");
			if (Mathf.Abs(y) < 0.1 && Mathf.Abs(x) < 0.1)
				return;
			// Raw stick axes form the aim, and the Cycle and Line methods snap it to a
			// DirectionType.
			Vector3 aim = new Vector3(x, y, 0.0f);
			//效果
			switch (props.AttackEffectData.RangeType)
			{
				case RangeType.Cycle:
					AttackCycleRange(props, aim);
					break;
				case RangeType.Line:
					AttackLineRange(props, aim);
					break;
				// Any range type other than Full, Cycle or Line throws.
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void AttackLineRange(GamePropsData props, Vector3 aim)
		{
			// Takes a bullet from the pool at the player's position. If the pool returns null, the
			// attack is abandoned.
			var bullet = BulletObjectPool.Instance.GetGameObject(Resources.Load(props.AttackEffectData.PrefabPath), transform.position,Quaternion.identity);
			if (bullet == null)
			{
				return;
			}
			//修改高度显示正常
			bullet.transform.localPosition+=new Vector3(0f,1f,0f);
			LegacyBulletController lb = bullet.GetComponent<LegacyBulletController>();
			if (lb == null)
			{
				lb = bullet.AddComponent<LegacyBulletController>();
			}
			// The aim is snapped to a DirectionType and converted back, so the bullet travels in
			// that discrete direction, and the same value names the looping animation on track 0.
			DirectionType newDir = ConverterHelper.Vector3ToDir(aim);
			lb.Attack = props.AttackEffectData.Attack;
			lb.Caller = _playerController;
			lb.tag = tag;
			lb.TimeToLive = props.Duration;
			// The bullet lives for props.Duration and keeps going after hitting targets.
			lb.IsDestroyOnCollision = false;
			lb.Dir = ConverterHelper.DirToVector3(newDir);
			lb.Speed = props.AttackEffectData.Speed;

			var skel = bullet.GetComponentInChildren<SkeletonAnimation>();
			skel.skeleton.SetSkin(props.TextureId);
			skel.state.SetAnimation(0, newDir.ToString(), true);

		}

		private void AttackCycleRange(GamePropsData props, Vector3 aim)
		{
			DirectionType dir = ConverterHelper.Vector3ToDir(aim);
			// Spawning waits for AsyLoad's completion callback. dir is captured before the wait,
			// so later stick movement does not change the spot, which lies 5 units from the
			// player. With IsDoubleEffect, an Attack of 20 becomes 30.
			AsyLoad.Instance.AddObj(props.AttackEffectData.PrefabPath, true, true).OnLoadCompeleted += ((s, t) =>
			{
				GameObject obj = Instantiate(Resources.Load(props.AttackEffectData.PrefabPath),
					transform.position + ConverterHelper.DirToVector3(dir) * 5, Quaternion.identity) as GameObject;
				MagicController lb = obj.GetComponent<MagicController>();
				if (lb != null)
				{
					lb.Attack = props.AttackEffectData.Attack;
					lb.Duration = props.Duration;
					lb.Range = props.AttackEffectData.Range;
					lb.Speed = props.AttackEffectData.Speed;
					lb.tag = tag;

					if (IsDoubleEffect)
					{
						lb.Attack *= 1.5f;
					}
				}
				obj.tag = tag;
			});

		}

		/// <summary>
		/// Every object tagged Enemy or Boss at call time takes the prop's Attack with
		/// DamageTypeIgnoreDefense, with no range check.
		/// </summary>
		private void AttackFullRange(GamePropsData props)
		{
			GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
			foreach (GameObject enemy in enemys)
			{
				DamageData.ApplyDamage(enemy.gameObject, _playerController, props.AttackEffectData.Attack, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero, null, Vector3.zero);
			}
			GameObject[] boss= GameObject.FindGameObjectsWithTag("Boss");
			foreach (GameObject enemy in boss)
			{
				DamageData.ApplyDamage(enemy.gameObject, _playerController, props.AttackEffectData.Attack, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero, null, Vector3.zero);
			}
		}

		/// <summary>
		/// The prefab path is "Prefabs/Props/Servant/" plus ServantPrefabPath. Null data returns
		/// silently, while a missing prefab is logged as an error.
		/// </summary>
		private void ServantInitial(ServantData data)
		{
			if (data == null)
				return;
			GameObject go = Resources.Load<GameObject>("Prefabs/Props/Servant/"+ data.ServantPrefabPath);
			if (go == null)
			{
				LoggerEx.LogError(this, "使魔路径指定有误 " + data);
				return;
			}

			Instantiate(go, transform.position, go.transform.rotation);
		}
		#endregion

		#region PropertySerize
		/// <summary>
		/// The base call's return value is ignored. Entries are added to the inherited propertySet,
		/// which is returned. Passive props are stored by Name with duplicates kept, and an empty
		/// string is stored when no active prop is held.
		/// </summary>
		public override PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			serPassivePropList serPassivePropList = new serPassivePropList();
            foreach (GamePropBase prop in PassiveItemsBag.propList)
			{
                serPassivePropList.propList.Add(prop.Name);
			}
			propertySet.addProperty(new PassiveItemsBagProperty("PassiveItemsBag", serPassivePropList));
			propertySet.addProperty(new MoneyProperty("Money", Money));
			propertySet.addProperty(new BombProperty("Bomb", Bomb));
			propertySet.addProperty(new CanUsedActivePropsProperty("CanUsedActiveProps", CanUsedActiveProps));
			if (CurrentActiveProps != null)
			{
				propertySet.addProperty(new CurActiveProperty("CurActiveProp", CurrentActiveProps.Name));
			}
			else
			{
				propertySet.addProperty(new CurActiveProperty("CurActiveProp", string.Empty));
			}
			return propertySet;

		}

		public override string GetFullName()
		{
			// Returns the namespace-qualified name as a fixed string rather than building it from
			// reflection.
			return "Brivenex.AC.Behaviour.Player.PlayerEquipPropsBehaviour";
		}

		/// <summary>
		/// Value holds a serPassivePropList when built in memory, or JSON text when bSerialize is
		/// set.
		/// </summary>
		public class PassiveItemsBagProperty : PropertyData
		{
			public PassiveItemsBagProperty(string name, serPassivePropList dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				// Unity's object-to-bool conversion is false when rece is null, destroyed or not
				// this type.
				if (rece as PlayerEquipPropsBehaviour)
				{
					if (bSerialize)
					{
						JObject jsonRes = JObject.Parse(Value.ToString());
						// A JSON object with no keys leaves the bag unchanged.
						if (jsonRes.Count > 0)
						{
                            serPassivePropList serPassive = JsonHelper.DeserializeWithoutD<serPassivePropList>(Value.ToString());
							foreach (var props in serPassive.propList)
							{
							    GamePropBase prop = GamePropsManager.Instance.GetPropsByName(props);

                                // The serialized path calls serDo on each prop before adding it,
                                // while the in-memory path below adds props without calling it.
                                // Both look up each name through GamePropsManager.
                                prop.serDo();
                                (rece as PlayerEquipPropsBehaviour).PassiveItemsBag.propList.Add(prop);
							}
						}
					}
					else
					{
						serPassivePropList serPassive = Value as serPassivePropList;
						foreach (var props in serPassive.propList)
						{
                            (rece as PlayerEquipPropsBehaviour).PassiveItemsBag.propList.Add(GamePropsManager.Instance.GetPropsByName(props));
						}
					}
				}

			}
		}

		/// <summary>
		/// Restores the active prop by looking up the stored name through GamePropsManager.
		/// </summary>
		public class CurActiveProperty : PropertyData
		{
			public CurActiveProperty(string name, string dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				if (rece as PlayerEquipPropsBehaviour)
				{
					if (bSerialize)
					{
						(rece as PlayerEquipPropsBehaviour).CurrentActiveProps = GamePropsManager.Instance.GetPropsByName(Value.ToString());
					}
					else
					{
						string data = Value as string;
						(rece as PlayerEquipPropsBehaviour).CurrentActiveProps = GamePropsManager.Instance.GetPropsByName(data);

					}
				}
			}
		}

		/// <summary>
		/// Restored through the Money setter, so the 99 ceiling applies to loaded values too.
		/// </summary>
		public class MoneyProperty : PropertyData
		{
			public MoneyProperty(string name, int dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				if (rece as PlayerEquipPropsBehaviour)
				{

					if (bSerialize)
					{
						(rece as PlayerEquipPropsBehaviour).Money = ConverterHelper.getIntJson(Value);


					}
					else
					{
						(rece as PlayerEquipPropsBehaviour).Money = (int)Value;
					}

				}


			}
		}
		/// <summary>
		/// Restored through the Bomb setter, so loaded values above 99 become 99.
		/// </summary>
		public class BombProperty : PropertyData
		{
			public BombProperty(string name, int dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				if (rece as PlayerEquipPropsBehaviour)
				{
					if (bSerialize)
					{

						(rece as PlayerEquipPropsBehaviour).Bomb = ConverterHelper.getIntJson(Value);
					}
					else
					{
						(rece as PlayerEquipPropsBehaviour).Bomb =(int)Value;
					}

				}
			}
		}

		/// <summary>
		/// Restores the CanUsedActiveProps flag, reading JSON values through getBoolJson.
		/// </summary>
		public class CanUsedActivePropsProperty : PropertyData
		{
			public CanUsedActivePropsProperty(string name, bool dirType)
			{
				Name = name;
				Value = dirType;
			}

			public override void LoadData()
			{
				if (rece as PlayerEquipPropsBehaviour)
				{
					if (bSerialize)
					{
						(rece as PlayerEquipPropsBehaviour).CanUsedActiveProps =
							ConverterHelper.getBoolJson(Value);
					}
					else
					{
						(rece as PlayerEquipPropsBehaviour).CanUsedActiveProps = (bool) Value;
					}
				}
			}
		}
		#endregion
	}
}
