/*
 * Builds a player and an enemy by hand from config components and checks which services each
 * controller's ServiceLocator hands out. The configs are attached before the controller, and the
 * checks run right after AddComponent with no engine step, so the services must be built while the
 * controller is added.
 */
using Brivenex.AC.Behaviour.Config;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Service.Move;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Xunit;

namespace Brivenex.AC.Tests
{
    public class CharacterTests
    {
        [Fact]
        public void ACharacterIsBuiltWithTheServicesOfItsConfigs()
        {
            Host.Reset();
            var go = new GameObject("Player");
            go.layer = 17;
            go.AddComponent<Rigidbody>();
            go.AddComponent<MoveConfig>().Data = new MoveModel();
            var range = go.AddComponent<RangeConfig>();
            range.Type = RangeCombatType.PlayerTwice;
            range.Data = new RangeCombatModel();
            var ctrl = go.AddComponent<PlayerController>();

            Assert.IsType<PlayerRangeCombatService>(ctrl.ServiceLocator.GetInstance<IRangeCombatService>());
            Assert.IsType<NormalMoveService>(ctrl.ServiceLocator.GetInstance<IMoveService>());
            Assert.IsType<PlayerMoveExcuteService>(ctrl.ServiceLocator.GetInstance<IMoveExcuteService>());
            // Assert.Same requires the very RangeCombatModel object from the config to be
            // registered, not an equal copy.
            Assert.Same(range.Data, ctrl.ServiceLocator.GetInstance<RangeCombatModel>());
        }

        [Fact]
        public void AnEnemyIsServedByItsFirstRangeConfigAndTheAiMove()
        {
            Host.Reset();
            var go = new GameObject("Enemy");
            go.AddComponent<Rigidbody>();
            go.AddComponent<MoveConfig>().Data = new MoveModel();
            var first = go.AddComponent<RangeConfig>();
            first.Type = RangeCombatType.EnemyNormal;
            first.Data = new RangeCombatModel();
            var second = go.AddComponent<RangeConfig>();
            second.Type = RangeCombatType.BossNormal;
            second.Data = new RangeCombatModel();
            var ctrl = go.AddComponent<EnemyController>();

            // With two RangeConfigs, the first one added (EnemyNormal) decides the combat service
            // and supplies the model. The second config's type and data are not the ones served.
            Assert.IsType<EnemyNormalCombatService>(ctrl.ServiceLocator.GetInstance<IRangeCombatService>());
            Assert.Same(first.Data, ctrl.ServiceLocator.GetInstance<RangeCombatModel>());
            Assert.IsType<AiMoveExcuteService>(ctrl.ServiceLocator.GetInstance<IMoveExcuteService>());
        }
    }
}
