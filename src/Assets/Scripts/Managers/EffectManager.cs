/*
 * Holds one manager per character, keyed by the character's Id, which applies bonus effect data to
 * that character's registered components. GetInstant creates and caches the manager, registering
 * each CharBasicBehaviour under its BehaviourType and the controller under CharBasic. The cache
 * entry is dropped when the character is destroyed or the scene resets. UsedBonus applies a bonus
 * at once, or adds it to a list that a coroutine rolls against on each pass. A bonus that fires on
 * a pass is applied with isReserver false, then again with isReserver true at the start of the
 * next pass.
 */
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    public sealed class EffectManager
    {
        // 目标行为 list
        private readonly Dictionary<int, MonoBehaviour> _targetBehaviour;

        // 概率加成的集合
        private readonly List<BonusEffectData> _probalityBonusEffectDatas;
        /// <summary>
        /// Probability bonuses that fired on the last coroutine pass and still await their
        /// isReserver-true call.
        /// </summary>
        private readonly List<BonusEffectData> _probabilityUsedData;

        /// <summary>
        /// Runs on the shared BrivenexCoroutine host rather than on the character, so destroying
        /// the character does not stop it; Release does.
        /// </summary>
        private Coroutine _probabilityCoroutine;

        private EffectManager()
        {
            _targetBehaviour = new Dictionary<int, MonoBehaviour>(new ValueTypeEquipComparer<int>());
            _probalityBonusEffectDatas = new List<BonusEffectData>();
            _probabilityUsedData = new List<BonusEffectData>();
            _probabilityCoroutine = SingletonMonoBehaviour<BrivenexCoroutine>.Instance.StartCoroutine(ProbabilityCoroutine());

            // 监听场景重置
            SceneManager.Instance.OnSceneReseted += delegate {
                // Each manager subscribes its own handler. On a scene reset, every handler stops
                // its coroutine, empties its lists and clears the shared cache, so later
                // GetInstant calls build fresh managers.
                Release();
                _targetBehaviour.Clear();
                _probabilityUsedData.Clear();
                _probalityBonusEffectDatas.Clear();
                effectManagers.Clear();
            };
        }

        /// <summary>
        /// Cache of managers by character Id. GetInstant fills it, and the destroy and scene-reset
        /// handlers empty it.
        /// </summary>
        private static readonly Dictionary<string, EffectManager> effectManagers = new Dictionary<string, EffectManager>();

        private void Release()
        {
            if (_probabilityCoroutine != null)
            {
                SingletonMonoBehaviour<BrivenexCoroutine>.Instance.StopCoroutine(_probabilityCoroutine);
                _probabilityCoroutine = null;
            }
        }

        /// <summary>
        /// 获取加成管理器的实例
        /// </summary>
        /// <param name="obj">管理器所挂载的游戏物体</param>
        /// <returns>经过管理后的实例</returns>
        public static EffectManager GetInstant(GameObject obj)
        {
            // The returned interface supplies the Id used as the cache key and the OnDestroyed
            // event that removes the entry. A null result throws ArgumentException.
            var basicc = obj.GetInterface();
            if (basicc == null)
            {
                throw new ArgumentException("使用EffectManager的gameobject必须使用拥有CharBasicController或其派生类");
            }

            var uId = basicc.Id;
            // Components are registered only on the first call for an Id, so behaviours added to
            // the object later are not picked up.
            if (!effectManagers.ContainsKey(uId))
            {
                var m = new EffectManager();
                Register(obj, m);
                effectManagers.Add(uId, m);
                basicc.OnDestroyed += delegate {
                                          m.Release();
                                          effectManagers.Remove(uId);
                                      };
            }
            return effectManagers[uId];
        }

        public void UsedBonus(BonusEffectData bonus, bool isReserver = false)
        {
            // Only probabilities strictly between 0 and 100 are rolled. For example, 100 or 0
            // applies at once, while 30 goes to the coroutine's list.
            if (bonus.Probability >= 100 || bonus.Probability <= 0)
            {
                ExcuteBonus(bonus, isReserver);
            }
            else // 概率触发
            {
                RegisterProbabilityBonus(bonus, isReserver);
            }
        }

        private static void Register(GameObject obj, EffectManager manager)
        {
            // Behaviours are registered before the controller. A behaviour whose type equals
            // CharBasic therefore takes that key, and the controller is then skipped with a
            // warning.
            foreach (var item in obj.GetComponents<Base.CharBasicBehaviour>())
            {
                manager.RegisterBehaviour(item);
            }
            manager.RegisterController(obj.GetComponent<CharBasicController>());
        }

        private void RegisterBehaviour(Base.CharBasicBehaviour behaviour)
        {
            var key = (int)behaviour.BehaviourType;
            if (_targetBehaviour.ContainsKey(key))
            {
                this.LogWarningFormat("被动行为管理器不能重复添加同一个行为{0}", key);
                return;
            }
            _targetBehaviour.Add(key, behaviour);
        }

        private void RegisterController(CharBasicController behaviour)
        {
            int chartypekey = (int)BasicBehaviourType.CharBasic;
            if (_targetBehaviour.ContainsKey(chartypekey))
            {
                this.LogWarningFormat("被动行为管理器不能重复添加同一个基础角色控制器{0}", BasicBehaviourType.CharBasic);
                return;
            }
            _targetBehaviour.Add(chartypekey, behaviour);
        }

        private void ExcuteBonus(BonusEffectData bonus,
            bool isReserver)
        {
            var key = bonus.TargetBehaviour;
            MonoBehaviour temp;
            // Keys above CharBasic's value have no component of their own and use the controller,
            // while the switch below still branches on the original key.
            if (key > (int)BasicBehaviourType.CharBasic)
            {
                if (!_targetBehaviour.ContainsKey((int)BasicBehaviourType.CharBasic))
                {
                    this.LogWarningFormat("尚未注册 {0} 的行为", key);
                    return;
                }
                temp = _targetBehaviour[(int)BasicBehaviourType.CharBasic];
            }
            else
            {
                if (!_targetBehaviour.ContainsKey(key))
                {
                    this.LogWarningFormat("尚未注册 {0} 的行为", key);
                    return;
                }
                temp = _targetBehaviour[key];
            }
            // Each as-cast yields null when the stored component is not of the expected type, and
            // that null is what EffectHelper receives.
            switch ((BasicBehaviourType)key)
            {
                case BasicBehaviourType.Damage:
                    EffectHelper.DamageBonusOperation(temp as DamageBehaviour, bonus, isReserver, false);
                    break;
                case BasicBehaviourType.IgnoreDefenseDamage:
                    EffectHelper.DamageBonusOperation(temp as DamageBehaviour, bonus, isReserver, true);
                    break;
                case BasicBehaviourType.EquipProps:
                    EffectHelper.EquipPropsOperation(temp as PlayerEquipPropsBehaviour, bonus, isReserver);
                    break;
                case BasicBehaviourType.KeyProps:
                    EffectHelper.KeyEquipOperation(temp as PlayerKeyEquipBehaviour, bonus, isReserver);
                    break;
                case BasicBehaviourType.DrainSoul:
                    EffectHelper.DrainSoulOperation(temp as Behaviour.DrainSoulBehaviour, bonus, isReserver);
                    break;
                case BasicBehaviourType.CloseCombat:
                    EffectHelper.CloseCombatOperation(temp as Behaviour.GameProps.CloseHurtBehaviour, bonus, isReserver);
                    break;
                case BasicBehaviourType.RangeCombat:
                    EffectHelper.RangeCombatOperation(temp as ICharBasicController, bonus, isReserver);
                    break;
                case BasicBehaviourType.Move:
                    EffectHelper.MoveOperation(temp as ICharBasicController, bonus, isReserver);
                    break;
                case BasicBehaviourType.Transform:
                    EffectHelper.TransformOperation(temp as ICharBasicController, bonus, isReserver);
                    break;
                case BasicBehaviourType.Special:
                    EffectHelper.SpecialOperation(temp as ICharBasicController, bonus, isReserver);
                    break;
                case BasicBehaviourType.Status:
                    EffectHelper.ImmuneStatusOperation(temp as Brivenex.AC.Behaviour.StatusBehaviour, bonus, isReserver);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("This TargetBehaviour {0} is not suppoert, please make sure your data is correct", key));
            }
        }

        private void RegisterProbabilityBonus(BonusEffectData bonus,
                                                                                                                         bool isReserver = false)
        {
            // With isReserver false the bonus joins the rolled list; adding the same bonus twice
            // makes it roll twice per pass.
            if (!isReserver)
            {
                _probalityBonusEffectDatas.Add(bonus);
            }
            else
            {
                // With isReserver true the bonus is withdrawn. If it fired on the last pass, its
                // true call is made now instead of on the next pass, and one occurrence is removed
                // from each list.
                if (_probabilityUsedData.Contains(bonus))
                {
                    ExcuteBonus(bonus, true);
                    _probabilityUsedData.Remove(bonus);
                }
                _probalityBonusEffectDatas.Remove(bonus);
            }
        }

        private IEnumerator ProbabilityCoroutine()
        {
            while (true)
            {
                yield return 24;
                // Each pass first makes the true call for every bonus that fired on the previous
                // pass, so every false call is followed by exactly one true call.
                if (_probabilityUsedData.Count > 0)
                {
                    foreach (var bonusEffectData in _probabilityUsedData)
                    {
                        ExcuteBonus(bonusEffectData, true);
                    }
                    _probabilityUsedData.Clear();
                }

                foreach (var bonusData in _probalityBonusEffectDatas)
                {
                    // 产生一个1至100的随机数
                    var randomNum = UnityEngine.Random.Range(1, 100);
                    // Fires when Probability is at least the roll; for example, 30 fires on rolls
                    // up to 30. A bonus that fires again is recorded again for the next pass.
                    if (bonusData.Probability >= randomNum)
                    {
                        ExcuteBonus(bonusData, false);
                        _probabilityUsedData.Add(bonusData);
                    }
                }
            }
        }
    }
}
