/*
 * Applies item bonus effects, each described by a BonusEffectData, to a character's components.
 * The effects reach health, damage, status immunity, equipped props, keys, soul, scale, ranged and
 * melee combat, movement, and one-off special item effects. Each public operation casts
 * TargetProperty to a mask enum, picks the matching field, and usually routes the change through
 * one of the two BonusEffectOperation overloads, which apply ApplyWay with Value. When isReverse
 * is true, those overloads apply the opposite operation, so callers remove an effect by calling
 * the same method again with the same data. The ClingActive dictionary is the only state kept
 * between calls; it holds one flag per DamageBehaviour for the cling effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Model.Save;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.Interface;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Enemy_New.Enemyblood;
using Brivenex.AC.Enemy_New.Enemyroll;
using Brivenex.AC.Enemy_New.EnemyExplosion;
using Brivenex.AC.Enemy_New.Turtle;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Enemy_New.EnemySkeletonHead;
using Brivenex.AC.Enemy_New.EnemyTrees;
using Brivenex.AC.Data;
using Brivenex.AC.Enemy_New.SkeletonSpear;
using SkeletonSpear;
using Brivenex.AC.Enemy_New.EnemyEvilMask;
using Brivenex.AC.Internal;
using Brivenex.AC.Marisa;
using Brivenex.AC.Effect;
using Mouse;
using Brivenex.AC.DropProps;
using Brivenex.AC.EffectObject;
using Assets.Scripts.Controller.Enemy.StateController;
using Assets.Scripts.Enemy;
using Brivenex.AC.Enemy_New;
using FlyingIntoTheSummer.LevelScript;
using FlyingIntoTheSummer.Enemy;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.Manager.Level;
using Brivenex.AC.Manager;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Controller;
using Brivenex.AC.Matrix;
using Brivenex.AC.LevelScript;
using Brivenex.AC.Model.UI;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Controller.Level;
using Brivenex.AC.Model;
using Brivenex.AC.EventHandle;
using Brivenex.AC.RenYuan;
using Brivenex.AC.RenYuan.Enemys;
namespace Brivenex.AC.Helper
{
    /// <summary>
    /// 效果管理器,方便使用对于中奖物品进行效果管理
    /// </summary>
    public static class EffectHelper
    {

        private static readonly log4net.ILog Log = Manager.LoggerManager.Instance.GetLog(typeof(EffectHelper));

        /// <summary>
        /// Maps each DamageBehaviour that has received the cling effect to whether the effect is
        /// currently on. A key that is present means the move handler is already subscribed for
        /// that behaviour. Entries are only ever set, so a reversed cling keeps its key with the
        /// value false.
        /// </summary>
        private static readonly Dictionary<DamageBehaviour, bool> ClingActive = new Dictionary<DamageBehaviour, bool>();

        /// <summary>
        /// Health, defense and similar effects on a DamageBehaviour. TargetProperty is compared
        /// against the int values of DamageBehaviourMask. Some branches ignore isReverse on
        /// purpose, as noted per case.
        /// </summary>
        public static void DamageBonusOperation(DamageBehaviour damageBehaviour, BonusEffectData bonusEffectData,
                                                bool isReverse, bool isIgnoreDefense)
        {
            switch (bonusEffectData.TargetProperty)
            {
                case (int)DamageBehaviourMask.MaxHealth:
                    // Applying raises or lowers MaxHealth and CurrentHealth by the same operation:
                    // Add 2 on 6/10 gives 8/12. Reversing changes only MaxHealth, so 8/12 becomes
                    // 8/10 and the health that was granted stays.
                    damageBehaviour.MaxHealth = BonusEffectOperation(damageBehaviour.MaxHealth, bonusEffectData, isReverse);
                    //防止极限道具减血导致BUG
                    if (!isReverse)
                    {
                        damageBehaviour.CurrentHealth = BonusEffectOperation(damageBehaviour.CurrentHealth, bonusEffectData,
                                                                             false);
                    }
                    break;
                case (int)DamageBehaviourMask.CurrentHealth:
                    // The new value always uses the forward operation, so reversing a
                    // current-health effect applies it again rather than undoing it.
                    float hp = BonusEffectOperation(damageBehaviour.CurrentHealth, bonusEffectData, false);
                    // A drop in health is dealt as real damage so the usual damage pipeline runs.
                    // For example, current 10 with Subtract 3 gives hp 7 and 3 damage. A rise or
                    // no change is written straight to CurrentHealth.
                    if (hp < damageBehaviour.CurrentHealth)
                    {
                        // isIgnoreDefense picks DamageTypeIgnoreDefense over DamageTypeProp; the
                        // amount is the same in both calls.
                        if (isIgnoreDefense)
                        {
                            DamageData.ApplyDamage(damageBehaviour.gameObject, null,
                                                   damageBehaviour.CurrentHealth - hp,
                                                   new DamageTypeIgnoreDefense(),
                                                   Vector3.zero, Vector3.zero);
                        }
                        else
                        {
                            DamageData.ApplyDamage(damageBehaviour.gameObject, null,
                                                   damageBehaviour.CurrentHealth - hp, new DamageTypeProp(),
                                                   Vector3.zero, Vector3.zero);
                        }
                    }
                    else
                    {
                        damageBehaviour.CurrentHealth = hp;
                    }

                    break;
                case (int)DamageBehaviourMask.Defense:
                    damageBehaviour.Defense = BonusEffectOperation(damageBehaviour.Defense, bonusEffectData, isReverse);
                    break;
                case (int)DamageBehaviourMask.CanDamage:
                    damageBehaviour.CanDamage = BonusEffectOperation(damageBehaviour.CanDamage, bonusEffectData,
                                                                     isReverse);
                    break;
                // Cling makes moving hurt the character. The handler is subscribed only the first
                // time this behaviour gets the effect, and later applies and reverses just flip
                // the flag.
                case (int)DamageBehaviourMask.IsInCling:
                    if (!ClingActive.ContainsKey(damageBehaviour))
                    {
                        var statusBehaviour = damageBehaviour.gameObject.GetComponent<StatusBehaviour>();
                        // This needs a StatusBehaviour and a CharBasicController with a registered
                        // IMoveService on the same GameObject. The move service is captured here,
                        // once, for the handler's lifetime.
                        var moveService = damageBehaviour.gameObject.GetComponent<CharBasicController>().ServiceLocator.GetInstance<IMoveService>();
                        statusBehaviour.OnMovingChared += (s, t) =>
                        {
                            // The flag is read on every move event, so reversing silences the
                            // handler without unsubscribing it. The key is always written by the
                            // line after the if, before any event can fire.
                            if (!ClingActive[damageBehaviour])
                                return;
                            // Damage equals the move speed, except that speeds above 6 deal a flat
                            // 5. Speed 4 deals 4, speed 6 deals 6, and speed 7 deals 5.
                            DamageData.ApplyDamage(damageBehaviour.gameObject, null
                            ,(moveService.Data.MoveSpeed > 6 ? 5 : moveService.Data.MoveSpeed)
                        , new DamageTypeHurt());
                        };
                    }
                    ClingActive[damageBehaviour] = !isReverse;
                    break;
                case (int)DamageBehaviourMask.CurrentLifeUp:
                    // Only behaviours implementing ISupportMuiltLiftup support this. The float
                    // result is truncated by the int cast: 1 Multiply 1.5 gives 1.5, which is
                    // stored as 1.
                    ISupportMuiltLiftup muiltLifeUp = damageBehaviour as ISupportMuiltLiftup;
                    if (muiltLifeUp != null)
                    {
                        muiltLifeUp.CurrentLifeUp = (int)BonusEffectOperation(muiltLifeUp.CurrentLifeUp, bonusEffectData, isReverse);
                    }
                    else
                    {
                        Extension.LoggerEx.LogWarningFormat(Log, "this ctrl didn't support muiltLifeup, {0}", bonusEffectData);
                    }
                    break;
                // Ignores Value and isReverse and fills health to MaxHealth; reversing it refills
                // again.
                case (int)DamageBehaviourMask.FullyRecovery:
                    damageBehaviour.CurrentHealth = damageBehaviour.MaxHealth;
                    break;
                default:
                    // Unknown properties are only logged and leave the behaviour unchanged.
                    Log.ErrorFormat("道具行为有误 {0} {1}", bonusEffectData.TargetBehaviour, bonusEffectData.TargetProperty);
                    break;
            }
        }

        /// <summary>
        /// 玩家装备道具效果管理器
        /// </summary>
        /// <param name="equipPropsBehaviour"></param>
        /// <param name="bonusEffectData"></param>
        /// <param name="isReverse"></param>
        public static void EquipPropsOperation(PlayerEquipPropsBehaviour equipPropsBehaviour,
                                               BonusEffectData bonusEffectData, bool isReverse)
        {
            // The int fields below go through the float operation and are then truncated toward
            // zero. For example, MoneyScale 3 with Multiply 1.5 gives 4.5, stored as 4.
            switch ((PlayerPropsMask)bonusEffectData.TargetProperty)
            {
                case PlayerPropsMask.MoneyScale:
                    equipPropsBehaviour.MoneyScale =
                        (int)BonusEffectOperation(equipPropsBehaviour.MoneyScale, bonusEffectData, isReverse);
                    break;
                case PlayerPropsMask.CanUsedActiveProps:
                    // Bool targets take their value from the sign of Value alone, not from the
                    // current field (see the bool overload).
                    equipPropsBehaviour.CanUsedActiveProps = BonusEffectOperation(equipPropsBehaviour.CanUsedActiveProps,
                                                                             bonusEffectData,
                                                                             isReverse);
                    break;
                case PlayerPropsMask.Money:
                    equipPropsBehaviour.Money = (int)BonusEffectOperation(equipPropsBehaviour.Money, bonusEffectData,
                                                                          isReverse);
                    break;
                case PlayerPropsMask.Bomb:
                    equipPropsBehaviour.Bomb = (int)BonusEffectOperation(equipPropsBehaviour.Bomb, bonusEffectData,
                                                                         isReverse);
                    break;
                default:
                    Log.ErrorFormat("道具行为有误 {0} {1}", bonusEffectData.TargetBehaviour, bonusEffectData.TargetProperty);
                    break;
            }
        }

        /// <summary>
        /// Status immunity. Applying adds the StatusType that matches the BonusStatusMask case by
        /// case. Mask values without a case do nothing and log nothing.
        /// </summary>
        public static void ImmuneStatusOperation(StatusBehaviour statusBehaviour, BonusEffectData bonusEffectData,
                                                 bool isReverse)
        {
            // Reversing skips the mask mapping and removes the raw TargetProperty cast straight to
            // StatusType. Removal therefore only matches when the two enums share that numeric
            // value.
            if (isReverse)
            {
                statusBehaviour.ImmuneStatus.Remove((StatusType)bonusEffectData.TargetProperty);
                return;
            }
            switch ((BonusStatusMask)bonusEffectData.TargetProperty)
            {
                case BonusStatusMask.ShiHua:
                    statusBehaviour.AddImmuneStatus(StatusType.ShiHua);
                    break;

                case BonusStatusMask.Poison:
                    statusBehaviour.AddImmuneStatus(StatusType.Poison);
                    break;

                case BonusStatusMask.Fly:
                    statusBehaviour.AddImmuneStatus(StatusType.Fly);
                    break;

                case BonusStatusMask.Silence:
                    statusBehaviour.AddImmuneStatus(StatusType.Silence);
                    break;

                case BonusStatusMask.Regenerate:
                    statusBehaviour.AddImmuneStatus(StatusType.Regenerate);
                    break;

                case BonusStatusMask.ComeBackToLife:
                    statusBehaviour.AddImmuneStatus(StatusType.ComeBackToLife);
                    break;

                case BonusStatusMask.Sleep:
                    statusBehaviour.AddImmuneStatus(StatusType.Sleep);
                    break;

                case BonusStatusMask.Fire:
                    statusBehaviour.AddImmuneStatus(StatusType.Fire);
                    break;

                case BonusStatusMask.Chaos:
                    statusBehaviour.AddImmuneStatus(StatusType.Chaos);
                    break;

                case BonusStatusMask.Fear:
                    statusBehaviour.AddImmuneStatus(StatusType.Fear);
                    break;

                case BonusStatusMask.Slow:
                    statusBehaviour.AddImmuneStatus(StatusType.Slow);
                    break;

                case BonusStatusMask.God:
                    statusBehaviour.AddImmuneStatus(StatusType.God);
                    break;

                case BonusStatusMask.Separate:
                    statusBehaviour.AddImmuneStatus(StatusType.Separate);
                    break;
            }
        }
        /// <summary>
        /// 玩家钥匙效果管理器
        /// </summary>
        /// <param name="keyEquip"></param>
        /// <param name="bonusEffectData"></param>
        /// <param name="isReverse"></param>
        public static void KeyEquipOperation(PlayerKeyEquipBehaviour keyEquip, BonusEffectData bonusEffectData, bool isReverse)
        {
            // Gold and silver key counts are truncated to int the same way as the prop counts.
            // SupportPickLock is set from the sign of Value.
            switch ((KeyMask)bonusEffectData.TargetProperty)
            {
                case KeyMask.GoldKey:
                    keyEquip.GoldKey = (int)BonusEffectOperation(keyEquip.GoldKey, bonusEffectData, isReverse);
                    break;

                case KeyMask.SilverKey:
                    keyEquip.SilverKey = (int)BonusEffectOperation(keyEquip.SilverKey, bonusEffectData, isReverse);
                    break;

                case KeyMask.SupportPickLock:
                    keyEquip.SupportPickLock = BonusEffectOperation(keyEquip.SupportPickLock, bonusEffectData, isReverse);
                    break;

                default:
                    Log.ErrorFormat("钥匙行为有误 {0} {1}", bonusEffectData.TargetBehaviour, bonusEffectData.TargetProperty);
                    break;
            }
        }

        public static void DrainSoulOperation(DrainSoulBehaviour soulBehaviour, BonusEffectData bonusEffectData,
                                              bool isReverse)
        {
            // The soul counterpart of the health cases: MaxSoul honours isReverse, and the others
            // do not.
            switch ((DrainSoulBehaviourMask)bonusEffectData.TargetProperty)
            {
                case DrainSoulBehaviourMask.MaxSoul:
                    soulBehaviour.MaxSoul =
                        (int)BonusEffectOperation(soulBehaviour.MaxSoul, bonusEffectData, isReverse);
                    break;
                case DrainSoulBehaviourMask.CurrentSoul:
                    // Always applied forward, even when reversing, like CurrentHealth.
                    soulBehaviour.CurrentSoul =
                        (int)BonusEffectOperation(soulBehaviour.CurrentSoul, bonusEffectData, false);
                    break;
                case DrainSoulBehaviourMask.FullyRecovery:
                    // Ignores Value and fills the soul to MaxSoul.
                    soulBehaviour.CurrentSoul = soulBehaviour.MaxSoul;
                    break;
                default:
                    Log.ErrorFormat("道具行为有误 {0} {1}", bonusEffectData.TargetBehaviour, bonusEffectData.TargetProperty);
                    break;
            }

        }

        #region 可变化尺寸的对象

        /// <summary>
        /// Changes a character's scale. It needs an ITransformService registered on the character;
        /// without one it logs at info level and returns.
        /// </summary>
        public static void TransformOperation(ICharBasicController ctrl, BonusEffectData bonusEffectData,
                                              bool isReverse)
        {
            var transServiceLocator = ctrl.ServiceLocator.GetInstance<ITransformService>();

            if (transServiceLocator == null)
            {
                Log.InfoFormat("Current Character {0} didn't have service {1}", ctrl.Name,
                               typeof(ITransformService).FullName);
                return;
            }

            // Only Size is handled here; other TransformMask values are silently ignored.
            switch ((TransformMask)bonusEffectData.TargetProperty)
            {
                case TransformMask.Size:
                    PlayerController playerCtrl;
                    Vector3 ls;
                    // For the player, the scale is changed on the object holding the
                    // SkeletonAnimation, found on the player or its children, rather than through
                    // the transform service. Every other character is scaled through the service's
                    // LocalScale.
                    if (ctrl is PlayerController)
                    {
                        playerCtrl = ctrl as PlayerController;
                        ls = playerCtrl.GetComponentInChildren<SkeletonAnimation>().gameObject.transform.localScale;
                        // Each axis goes through the same operation. Multiply 1.2 on (1,1,1) gives
                        // (1.2,1.2,1.2), and reversing divides each axis back by 1.2.
                        playerCtrl.GetComponentInChildren<SkeletonAnimation>().gameObject.transform.localScale = new Vector3(
                            BonusEffectOperation(ls.x, bonusEffectData, isReverse),
                            BonusEffectOperation(ls.y, bonusEffectData, isReverse),
                           BonusEffectOperation(ls.z, bonusEffectData, isReverse));
                    }
                    else
                    {
                        transServiceLocator.LocalScale = new Vector3(
                          BonusEffectOperation(transServiceLocator.LocalScale.x, bonusEffectData, isReverse),
                          BonusEffectOperation(transServiceLocator.LocalScale.y, bonusEffectData, isReverse)
                          , BonusEffectOperation(transServiceLocator.LocalScale.z, bonusEffectData, isReverse));
                    }
                    break;
            }
        }

        #endregion

        #region 远程攻击作用的对象

        /// <summary>
        /// Ranged-combat stats live on the IRangeCombatService and its Data. A character without
        /// that service is logged at info level and skipped.
        /// </summary>
        public static void RangeCombatOperation(ICharBasicController ctrl, BonusEffectData bonusEffectData,
                                                bool isReverse)
        {
            var rangeServiceLocator = ctrl.ServiceLocator.GetInstance<IRangeCombatService>();

            if (rangeServiceLocator == null)
            {
                Log.InfoFormat("Current Character {0} didn't have service {1}", ctrl.Name,
                               typeof(IRangeCombatService).FullName);
                return;
            }

            switch ((RangeCombatMask)bonusEffectData.TargetProperty)
            {
                case RangeCombatMask.CanRun:
                    // CanRun is set from the sign of Value, independent of its current state.
                    rangeServiceLocator.CanRun = BonusEffectOperation(rangeServiceLocator.CanRun, bonusEffectData,
                                                                      isReverse);
                    break;
                case RangeCombatMask.Attack:
                    rangeServiceLocator.Data.Attack = BonusEffectOperation(rangeServiceLocator.Data.Attack,
                                                                           bonusEffectData,
                                                                           isReverse);
                    break;
                case RangeCombatMask.FiringCoolingTime:
                    rangeServiceLocator.Data.FiringCooling =
                        BonusEffectOperation(rangeServiceLocator.Data.FiringCooling, bonusEffectData, isReverse);
                    break;
                case RangeCombatMask.BulletSpeed:
                    rangeServiceLocator.Data.BulletSpeed = BonusEffectOperation(rangeServiceLocator.Data.BulletSpeed,
                                                                                bonusEffectData, isReverse);
                    break;
                case RangeCombatMask.BulletNum:
                    // The bullet count is truncated to int after the operation. 3 Multiply 1.5
                    // gives 4.5, stored as 4.
                    rangeServiceLocator.Data.BulletNum = (int)BonusEffectOperation(rangeServiceLocator.Data.BulletNum, bonusEffectData,
                                                                        isReverse);
                    break;
                case RangeCombatMask.BulletScale:
                    rangeServiceLocator.Data.BulletScale = BonusEffectOperation(rangeServiceLocator.Data.BulletScale, bonusEffectData,
                                                       isReverse);
                    break;
                case RangeCombatMask.InvertAim:
                    // InvertAim is a bool and follows the sign rule, so a positive Value turns it
                    // on and reversing turns it off.
                    rangeServiceLocator.Data.InvertAim = BonusEffectOperation(rangeServiceLocator.Data.InvertAim, bonusEffectData, isReverse);
                    break;
                case RangeCombatMask.BulletTime:
                    rangeServiceLocator.Data.BulletReleaseTime = BonusEffectOperation(rangeServiceLocator.Data.BulletReleaseTime, bonusEffectData, isReverse);
                    break;
                default:
                    // Unknown properties are logged together with the character's name.
                    LogEffectError(ctrl, bonusEffectData);
                    break;
            }
        }

        #endregion

        #region 近战攻击作用对象

        /// <summary>
        /// Only Attack is supported on the melee component; anything else is logged and ignored.
        /// </summary>
        public static void CloseCombatOperation(Behaviour.GameProps.CloseHurtBehaviour closeHurt, BonusEffectData bonusEffectData,
                                                bool isReverse)
        {
            switch ((CloseCombatMask)(bonusEffectData.TargetProperty))
            {
                case CloseCombatMask.Attack:
                    closeHurt.Attack = BonusEffectOperation(closeHurt.Attack, bonusEffectData, isReverse);
                    break;
                default:
                    Log.ErrorFormat("道具行为有误 {0} {1}", bonusEffectData.TargetBehaviour, bonusEffectData.TargetProperty);
                    break;
            }
        }

        #endregion

        #region 拥有移动功能的对象

        /// <summary>
        /// Movement effects go through the IMoveService. A character without it is logged at info
        /// level and left unchanged.
        /// </summary>
        public static void MoveOperation(ICharBasicController ctrl, BonusEffectData bonusEffectData, bool isReverse)
        {
            var moveServiceLocator = ctrl.ServiceLocator.GetInstance<IMoveService>();

            if (moveServiceLocator == null)
            {
                Log.Info("当前Character未注册有Move服务 " + ctrl.Name);
                return;
            }

            switch ((MoveMask)bonusEffectData.TargetProperty)
            {
                case MoveMask.CanRun:
                    // CanRun, InvertMove and RandomMove are bools set from the sign of Value.
                    // MoveSpeed is a float that is adjusted and restored arithmetically.
                    moveServiceLocator.CanRun = BonusEffectOperation(moveServiceLocator.CanRun, bonusEffectData, isReverse);
                    break;
                case MoveMask.MoveSpeed:
                    moveServiceLocator.Data.MoveSpeed = BonusEffectOperation(moveServiceLocator.Data.MoveSpeed, bonusEffectData,
                                                           isReverse);
                    break;
                case MoveMask.InvertMove:
                    moveServiceLocator.Data.InvertMove = BonusEffectOperation(moveServiceLocator.Data.InvertMove, bonusEffectData,
                                                        isReverse);
                    break;
                case MoveMask.RandomMove:
                    moveServiceLocator.Data.RandomMove = BonusEffectOperation(moveServiceLocator.Data.RandomMove, bonusEffectData,
                                                        isReverse);
                    break;

                default:
                    LogEffectError(ctrl, bonusEffectData);
                    break;
            }
        }

        #endregion

        #region 特殊属性
        /// <summary>
        /// Special item effects fall into two bands by TargetProperty. Values below 128 are
        /// one-shot effects that run only when applying; reversing them does nothing. Values of 128
        /// and above receive isReverse and handle removal themselves.
        /// </summary>
        public static void SpecialOperation(ICharBasicController ctrl, BonusEffectData bonusEffectData, bool isReverse)
        {
            if (bonusEffectData.TargetProperty < 128)
            {
                if (!isReverse)
                    switch ((SpecialMask)bonusEffectData.TargetProperty)
                    {
                        case SpecialMask.ScapeGoatDoll:
                            ScapeDollManager.Instance.AddScapeDoll(ctrl);
                            break;
                        case SpecialMask.BombBounce:
                            // Subscribes a handler that heals the injured DamageBehaviour by Value
                            // whenever it takes explosion damage. Nothing guards against repeats,
                            // so applying this twice subscribes twice and heals twice per
                            // explosion.
                            ctrl.ServiceLocator.GetInstance<IDamage>().OnInjuried += (o, e) =>
                            {
                                if (e.Data._DamageTypeBase.Type != DamageType.Explode)
                                    return;

                                var damageBehaviour = o as DamageBehaviour;
                                if (damageBehaviour != null)
                                    damageBehaviour.CurrentHealth += bonusEffectData.Value;
                            };
                            break;
                        case SpecialMask.DoubleGold:
                            // These singleton flags are only ever set true here. Reversing never
                            // reaches this branch.
                            DoublePropsManager.Instance.IsDoubleGold = true;
                            break;
                        case SpecialMask.DoubleBomb:
                            DoublePropsManager.Instance.IsDoubleBomb = true;
                            break;
                        case SpecialMask.RandomBasicProps:
                            SpecificPropsHelper.RandomMakeBasicProps(ctrl);
                            break;
                        case SpecialMask.CircleCannon:
                            // The shot count is Value rounded up, so 2.1 gives 3 shots.
                            SpecificPropsHelper.CircleShot(ctrl, (Mathf.CeilToInt(bonusEffectData.Value)));
                            break;
                        case SpecialMask.Spirit:
                            // The named asset is loaded by a coroutine run on this character at
                            // the world origin. The two cases below work the same way.
                            ctrl.StartCoroutine(Foundation.BaseLoader.Instance.Load("Halfairy", Vector3.zero));
                            break;
                        case SpecialMask.CandiedHaws:

                            ctrl.StartCoroutine(Foundation.BaseLoader.Instance.Load("WalnutClip", Vector3.zero));
                            break;
                        case SpecialMask.FlyingTree:
                            SpecificPropsHelper.PlayerFly(ctrl);
                            break;
                        case SpecialMask.FriedlyBoom:
                            // Every later Hurt-type damage on the character spawns the named asset
                            // at its current position. As with BombBounce, each apply adds another
                            // subscription.
                            ctrl.ServiceLocator.GetInstance<IDamage>().OnInjuried += (o, e) =>
                            {
                                if (e.Data._DamageTypeBase.Type != DamageType.Hurt)
                                {
                                    return;
                                }
                                ctrl.StartCoroutine(Foundation.BaseLoader.Instance.Load("FriendlyBoomFly", ctrl.TransformService.Position));
                            };
                            break;
                        case SpecialMask.LeviathansEye:
                            ctrl.StartCoroutine(Foundation.BaseLoader.Instance.Load("LeviathansEye", Vector3.zero));
                            break;
                        case SpecialMask.Daimon:
                            // Deals 100 prop damage to every object tagged Enemy at this moment.
                            // The damage source is whichever EnemyController FindObjectOfType
                            // returns first, or null if none exists.
                            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
                            foreach (var item in enemys)
                            {
                                DamageData.ApplyDamage(item.gameObject,
                                                       GameObject.FindObjectOfType<Brivenex.AC.Controller.Enemy.EnemyController>(),
                                                       100, new DamageTypeProp());
                            }
                            break;
                        case SpecialMask.Poison:

                            // This reuses the enemys variable declared in the Daimon case, which
                            // is legal because all switch sections share one scope. Every enemy
                            // must carry a StatusBehaviour, since GetComponent's result is used
                            // without a check.
                            enemys = GameObject.FindGameObjectsWithTag("Enemy");
                            foreach (var item in enemys)
                            {
                                var statusCtrl = item.gameObject.GetComponent<StatusBehaviour>();
                                statusCtrl.AddStatus(StatusHelper.GetStatusData(StatusType.Slow, 10, 5) as StatusData);
                            }
                            break;
                        case SpecialMask.BlueSoul:
                            DoublePropsManager.Instance.IsBlueSoul = true;
                            break;
                        case SpecialMask.RedSoul:
                            DoublePropsManager.Instance.IsRedSoul = true;
                            break;
                        case SpecialMask.ReSave:
                            // Needs a PlayerSaveDataBehaviour in the scene. The current data is
                            // refreshed before SetCurentData is called with 3.
                            var saveData = GameObject.FindObjectOfType<Assets.Scripts.Behaviour.Player.PlayerSaveDataBehaviour>();
                            saveData.RefushCurentData();
                            saveData.SetCurentData(3);
                            break;
                    }
            }
            else
            {
                // Only LichKing is handled in the upper band, and it gets isReverse so it can be
                // undone.
                switch ((SpecialMask)bonusEffectData.TargetProperty)
                {
                    case SpecialMask.LichKing:
                        SpecificPropsHelper.LichKingEffect(ctrl, isReverse);
                        break;
                }
            }
        }
        #endregion
        /// <summary>
        /// 浮点型数值运算操作
        /// </summary>
        /// <param name="oriValue"></param>
        /// <param name="bonus"></param>
        /// <param name="isReverse"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        private static float BonusEffectOperation(float oriValue, BonusEffectData bonus, bool isReverse)
        {
            // Maps the apply way to an arithmetic step. The forward step is used when applying and
            // its inverse when reversing, so Add and Subtract undo exactly: Add 2 turns 10 into
            // 12, and reversing turns 12 back into 10. Multiply and Divide undo by the opposite
            // operation, so Multiply 2 turns 3 into 6, and reversing divides back to 3. A Value of
            // 0 there gives infinity or NaN under float rules rather than an exception.
            float ret;
            if (!isReverse)
                switch (bonus.ApplyWay)
                {
                    case (int)BonusEffectApplyWay.Add:
                        ret = oriValue + bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Multiply:
                        ret = oriValue * bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Subtract:
                        ret = oriValue - bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Divide:
                        ret = oriValue / bonus.Value;
                        break;
                    default:
                        // An unknown ApplyWay throws. None of the operations in this class catch
                        // it, so it reaches their callers.
                        throw new ArgumentException("未定义的ApplyWay");
                }
            else
                switch (bonus.ApplyWay)
                {
                    case (int)BonusEffectApplyWay.Add:
                        ret = oriValue - bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Multiply:
                        ret = oriValue / bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Subtract:
                        ret = oriValue + bonus.Value;
                        break;
                    case (int)BonusEffectApplyWay.Divide:
                        ret = oriValue * bonus.Value;
                        break;
                    default:
                        throw new ArgumentException("未定义的ApplyWay");
                }

            return ret;
        }

        /// <summary>
        /// Bool类型数值运算操作
        /// </summary>
        /// <param name="oriValue"></param>
        /// <param name="bonus"></param>
        /// <param name="isReverse"></param>
        /// <returns></returns>
        private static bool BonusEffectOperation(bool oriValue, BonusEffectData bonus, bool isReverse)
        {
            // Bool effects ignore the original value. Applying gives true only when Value is
            // greater than 0, and reversing gives the opposite, true only when Value is 0 or
            // below. For example, Value 1 applies true and reverses to false.
            bool ret;
            if (!isReverse)
                ret = bonus.Value > 0;
            else
                ret = bonus.Value <= 0;

            return ret;
        }
        /// <summary>
        /// Used by the service-based operations, where a character name is available, for
        /// properties their switch does not handle.
        /// </summary>
        private static void LogEffectError(ICharBasicController charCtrl, BonusEffectData data)
        {
            Log.ErrorFormat("Effect Data Error, Character is {0}, Data is {1}", charCtrl.Name, data);
        }
    }
}
