/*
 * Maps a character's components onto its controller's service locator so that later lookups
 * resolve per-character services. Config is the single entry point and is meant to be called once
 * per component. It sorts each component by the interface it implements and either registers it
 * directly or passes it to ConfigurationData or ConfigurationMuiltData. Those helpers turn config
 * components into data plus service registrations. The locator is the only shared state, so later
 * calls see what earlier calls registered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LawSoft.Ioc.Interface;
using Brivenex.AC.Behaviour.Config;
using Brivenex.AC.Common;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Model;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Service.Move;
using Brivenex.AC.Service.RangeCombat;
using Assets.Scripts.Service.Move;
using Assets.Scripts.Service.RangeCombat;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Brivenex.AC.Helper
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Both layer numbers are compared with ctrl.Layer to choose between player, mirror and AI
        /// service implementations. Any other layer falls through to the enemy or AI branch.
        /// </summary>
        private const int PlayerLayer = 17;
        private const int MirrorCharacterLayer = 20;

        /// <summary>
        /// The type checks run in order and the first match wins. For example, a component that
        /// implements both ICharBasicController and IIConfigurationData is registered only as the
        /// controller, and its config data is never read.
        /// </summary>
        public static void Config(Component component, ICharBasicController ctrl)
        {
            // A null component is silently ignored rather than registered.
            if (component == null)
            {
                return;
            }
            if (component is ICharBasicController)
            {
                ctrl.ServiceLocator.Register(component, typeof(ICharBasicController));
            }
            else if (component is IConfigurationData)
            {
                ConfigurationData((IConfigurationData) component, ctrl);
            }
            else if (component is IMuiltConfigurationData)
            {
                ConfigurationMuiltData((IMuiltConfigurationData) component, ctrl);
            }
            else if (component is ICustomEventReceiver)
            {
                ctrl.ServiceLocator.Register(component, typeof(ICustomEventReceiver));
                // Registering an event receiver also picks the sound service. A controller on
                // PlayerLayer (17) gets PlayerSoundService, and every other layer, the mirror
                // layer included, gets EnemySoundService.
                if (ctrl.Layer == PlayerLayer)
                {
                    ctrl.ServiceLocator.Register<ISoundService, PlayerSoundService>();
                }
                else
                {
                    ctrl.ServiceLocator.Register<ISoundService, EnemySoundService>();
                }
            }
            else if (component is IDamage)
            {
                ctrl.ServiceLocator.Register(component, typeof (IDamage));
            }
            else if (component is IPathFindingService)
            {
                ctrl.ServiceLocator.Register(component, typeof(IPathFindingService));
            }
            else if (component is Collider || component is Transform || component is StatusManager)
            {
            }
            else
            {
                Type type = component.GetType();
                // The attribute check passes false for inherit, so only an attribute placed on the
                // concrete type itself blocks registration. An attribute on a base class does not
                // block it.
                if (!type.IsDefined(typeof (NonSupportInjectIocAttribute), false))
                {
                    // Anything else is registered under its concrete runtime type, not under an
                    // interface.
                    ctrl.ServiceLocator.Register(component, component.GetType());
                }
            }
        }

        /// <summary>
        /// Only MuiltRangeConfig is handled here, and other multi-config types are ignored. Several
        /// such components can build one shared list of RangeCombatModel entries on the locator.
        /// </summary>
        private static void ConfigurationMuiltData(IMuiltConfigurationData configData, ICharBasicController ctrl)
        {
            if (configData is MuiltRangeConfig)
            {
                MuiltRangeConfig range = (MuiltRangeConfig) configData;
                // The first MuiltRangeConfig registers a Creator whose list starts with that
                // config's Data. Each later one adds its Data to the instance returned by
                // GetInstance.
                if (ctrl.ServiceLocator.IsRegistered<List<RangeCombatModel>>())
                {
                    ctrl.ServiceLocator.GetInstance<List<RangeCombatModel>>().Add(range.Data);
                }
                else
                {
                    ctrl.ServiceLocator.Register(
                        new Creator<List<RangeCombatModel>>(()=> { return new List<RangeCombatModel>{range.Data}; }), true);
                }
            }
        }

        /// <summary>
        /// Each config kind (range, move, god mode) is accepted at most once per locator. A second
        /// config of the same kind is checked against the already-registered service interface,
        /// logged as a warning and dropped.
        /// </summary>
        private static void ConfigurationData(IConfigurationData configData, ICharBasicController ctrl)
        {
            if (configData is RangeConfig)
            {
                if (ctrl.ServiceLocator.IsRegistered<IRangeCombatService>())
                {
                    ctrl.LogWarningFormat("IRangeCombatService was register, repeat RangeConfig data {0}", configData);
                    return;
                }
                RangeConfig range = (RangeConfig) configData;
                // The range data is registered before the switch. An unrecognised Type therefore
                // throws ArgumentOutOfRangeException after the data is already on the locator but
                // before any combat service is.
                ctrl.ServiceLocator.Register(range.Data);
                // Each combat type pairs an IRangeCombatService with either an aim service or
                // CombatTargetFindingAi. SceneOrgans registers only the combat service.
                switch (range.Type)
                {
                    case RangeCombatType.PlayerTwice:
                        ctrl.ServiceLocator.Register<IRangeCombatService, PlayerRangeCombatService>()
                            .Register<IRangeAimService, PlayerRangeAimService>();
                        break;
                    case RangeCombatType.FireBaby:
                        ctrl.ServiceLocator.Register<IRangeCombatService, FireBabyRangeCombatService>()
                            .Register<IRangeAimService, PlayerRangeAimService>();
                        break;
                    case RangeCombatType.PlayerMirror:
                        ctrl.ServiceLocator.Register<IRangeCombatService, PlayerRangeCombatService>()
                            .Register<IRangeAimService, PlayerMirrorCombatService>();
                        break;
                    case RangeCombatType.EnemyNormal:
                        ctrl.ServiceLocator.Register<IRangeCombatService, EnemyNormalCombatService>()
                            .Register<CombatTargetFindingAi, CombatTargetFindingAi>();
                        break;
                    case RangeCombatType.BossNormal:
                        ctrl.ServiceLocator.Register<IRangeCombatService, BossNormalCombatService>()
                            .Register<CombatTargetFindingAi, CombatTargetFindingAi>();
                        break;
                    case RangeCombatType.EnemyMuilt:
                        ctrl.ServiceLocator.Register<IRangeCombatService, EnemyMuiltNormalCombatService>()
                            .Register<CombatTargetFindingAi, CombatTargetFindingAi>();
                        break;
                    case RangeCombatType.SceneOrgans:
                        ctrl.ServiceLocator.Register<IRangeCombatService, SceneOrgansCombatService>();
                        break;
                    case RangeCombatType.BossRednaxela:
                        ctrl.ServiceLocator.Register<IRangeCombatService, FatherRednaxelaRangeCombatService>()
                            .Register<CombatTargetFindingAi, CombatTargetFindingAi>();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // When the config leaves ExtraData unset, it is filled in from ShotHelper using
                // the data's ShotType.
                if (range.Data.ExtraData == null)
                    range.Data.ExtraData = ShotHelper.GetShotExtraData(range.Data.ShotType);
            }
            else if (configData is MoveConfig)
            {
                if (ctrl.ServiceLocator.IsRegistered<IMoveService>())
                {
                    ctrl.LogWarningFormat("IMoveService was register, repeat IMoveService data {0}", configData);
                    return;
                }
                MoveConfig move = (MoveConfig) configData;
                ctrl.ServiceLocator.Register(move.Data);
                ctrl.ServiceLocator.Register<IMoveService, NormalMoveService>();
                // The move executor is chosen by layer: PlayerLayer (17) gives the player
                // executor, MirrorCharacterLayer (20) gives the mirror executor, and every other
                // layer gives the AI executor.
                if (ctrl.Layer == PlayerLayer)
                {
                    ctrl.ServiceLocator.Register<IMoveExcuteService, PlayerMoveExcuteService>();
                }
                else if (ctrl.Layer == MirrorCharacterLayer)
                {
                    ctrl.ServiceLocator.Register<IMoveExcuteService, PlayerMirrorMoveExcuteServive>();
                }
                else
                {
                    ctrl.ServiceLocator.Register<IMoveExcuteService, AiMoveExcuteService>();
                }
            }
            else if (configData is GodModeConfig)
            {
                if (ctrl.ServiceLocator.IsRegistered<IGodModeService>())
                {
                    ctrl.LogWarningFormat("IGodModeService was register, repeat IGodModeService data {0}", configData);
                    return;
                }
                GodModeConfig godMode = (GodModeConfig) configData;
                // The god-mode service and its data are registered together through the chained
                // Register call.
                ctrl.ServiceLocator.Register<IGodModeService, GodModeService>().Register(godMode.Data);
            }
        }
    }
}
