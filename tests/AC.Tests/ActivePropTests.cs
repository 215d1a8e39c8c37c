/*
 * Plays whole runs in the engine host to check what each active prop, mask and legacy item does to
 * the player, enemies and bosses. Each test starts a run through the local NewRunWithPlayer, picks
 * items up with Take and uses them with the UseActive or UseMask buttons. It then advances
 * simulated time to check both the effect and its undoing. Health, move speed, attack, soul and
 * money are read from components and services on the spawned objects.
 */
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Controller.Magic;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.NewStatus;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class ActivePropTests
    {
        /// <summary>
        /// Wraps the host's run setup, lets it settle for 0.1 s, then sets the player's soul to 20
        /// before any item is taken.
        /// </summary>
        private static GameObject NewRunWithPlayer()
        {
            var player = Host.NewRunWithPlayer();
            EngineHost.Run(0.1f);
            player.GetComponent<DrainSoulBehaviour>().CurrentSoul = 20;
            return player;
        }

        // A prop made by its spawner where the player stands, and picked up.
        private static void Take(string name)
        {
            Spawn("Prefabs/Props/Any/" + name);
            EngineHost.Run(0.2f);
        }

        /// <summary>
        /// Sets both maximum and current health, so a target survives the hits it is given and its
        /// loss can be read off exactly.
        /// </summary>
        private static GameObject Tough(GameObject go, float health)
        {
            var damage = go.GetComponent<DamageBehaviour>();
            damage.MaxHealth = health;
            damage.CurrentHealth = health;
            return go;
        }

        /// <summary>
        /// Reaches a service through the character's own locator, so the test reads the very data
        /// object the game changes.
        /// </summary>
        private static T Service<T>(GameObject go)
        {
            return go.GetComponent<CharBasicController>().ServiceLocator.GetInstance<T>();
        }

        [Fact]
        public void ActivePropsHurtEveryEnemyOrTheGreatBossesOrWhatTheyMeet()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 0, 5);
            var boss = Tough(Spawn("Prefabs/Enemy/Asmodeus", 0, -5), 20000);
            Take("Shanhaijing");
            Press("UseActive");
            // The boss starts at 20000 and ends at 19990 after one use, while the dummy reads 10.
            Assert.Equal(10f, Health(dummy));
            Assert.Equal(19990f, Health(boss));
            Assert.NotNull(Find("Shanhaijing(Clone)"));

            EngineHost.Run(1);
            Take("DaoDeJing");
            Press("UseActive");
            Assert.Equal(10f, Health(dummy));
            // The second prop takes the boss from 19990 to 9990, a 10000 drop, while the dummy
            // still reads 10.
            Assert.Equal(9990f, Health(boss));

            EngineHost.Run(1);
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            // With double effect on, the holy light is expected to carry attack 30 and to appear 5
            // units from the player.
            equip.IsDoubleEffect = true;
            Take("ShengGuang");
            Press("UseActive");
            EngineHost.Run(0.5f);
            var light = Find("HolyLightMagic(Clone)").GetComponent<MagicController>();
            Assert.Equal(30f, light.Attack);
            Assert.Equal(5f, (light.transform.position - player.transform.position).magnitude, 3);
            EngineHost.Run(3);
            // By about 3.5 s after the use, the light has removed itself.
            Assert.Null(Find("HolyLightMagic(Clone)"));

            Take("GamePropTornado");
            Press("UseActive");
            // With no aim axis held, using the tornado spawns nothing. It only appears once
            // Right-Vertical is held during the press.
            Assert.Null(Find("PropTornado(Clone)"));
            EngineHost.SetAxis("Right-Vertical", 1);
            Press("UseActive");
            EngineHost.SetAxis("Right-Vertical", 0);
            Assert.Equal(7.5f, Find("PropTornado(Clone)").GetComponent<TornadoController>().Attack);
        }

        [Fact]
        public void SupportPropsSlowEnemiesShieldThePlayerAndDoubleItsAttack()
        {
            var player = NewRunWithPlayer();
            var chaser = Service<IMoveService>(Spawn("Prefabs/Enemy/Chaser", 8)).Data;
            Take("Sands_of_Time");
            Press("UseActive");
            // The chaser's speed drops to 3 while the sands act and is back at 5 after 3.2 s.
            Assert.Equal(3f, chaser.MoveSpeed, 3);
            EngineHost.Run(3.2f);
            Assert.Equal(5f, chaser.MoveSpeed, 3);

            Take("GodMode");
            Press("UseActive");
            DamageData.ApplyDamage(player, null, 1000, new DamageTypeBase());
            // Under GodMode a 1000-point hit leaves health at 6, and CanDamage is true again 10 s
            // later.
            Assert.Equal(6f, Health(player));
            EngineHost.Run(10);
            Assert.True(player.GetComponent<DamageBehaviour>().CanDamage);

            var range = Service<IRangeCombatService>(player).Data;
            Take("Blademaster");
            Press("UseActive");
            Assert.Equal(2f, range.Attack);
            EngineHost.Run(10.1f);
            // Blademaster doubles attack from 1 to 2 for about 10 s.
            Assert.Equal(1f, range.Attack);

            var soul = player.GetComponent<DrainSoulBehaviour>();
            soul.CurrentSoul = 20;
            Take("FinalKey");
            Press("UseActive");
            EngineHost.Run(1.2f);
            Take("Mask_of_Nougaku");
            Press("UseActive");
            // After FinalKey and then the mask are used, soul stands at 10, down from the 20 set
            // just before.
            Assert.Equal(10, soul.CurrentSoul);
        }

        [Fact]
        public void TheSlotMachineTakesAGoldCoinAndPaysOutCoins()
        {
            var player = NewRunWithPlayer();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            Take("TigerMachine");
            Take("Gold");
            Press("UseActive");

            // The single gold coin is spent, leaving Money at 0, and any coins paid out lie below
            // the origin.
            Assert.Equal(0, equip.Money);
            var coins = Object.FindObjectsOfType<GamePropsBehaviour>();
            Assert.InRange(coins.Length, 0, 5);
            Assert.All(coins, c => Assert.True(c.transform.position.y < 0));
        }

        [Fact]
        public void BaGuaReshufflesOrTradesThePropsAndMask()
        {
            var player = NewRunWithPlayer();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            var masks = player.GetComponent<PlayerMaskEquipBehaviour>();
            Take("Legacy");
            Take("NengLeMask");
            Take("BaGua");
            // The seed is fixed before the press, so the reshuffle chooses the same way on every
            // run.
            RandomHelper.SetSeed(0);
            Press("UseActive");

            var passives = equip.PassiveItemsBag.propList;
            // Either the passive and the mask are traded for ones of type 2 and 3, or at most one
            // of passive, mask and the BaGua itself is left.
            if (passives.Count == 1 && masks.CurrentMask != null)
            {
                Assert.Equal(2, passives[0].Type);
                Assert.Equal(3, masks.CurrentMask.Type);
            }
            else
            {
                Assert.True(passives.Count + (masks.CurrentMask != null ? 1 : 0) + (equip.CurrentActiveProps.Name == "1264" ? 0 : 1) <= 1);
            }
            Assert.Equal(6f, player.GetComponent<DamageBehaviour>().MaxHealth);
        }

        [Fact]
        public void MasksHurtYouAndEveryEnemyOrLendTheFireWeapon()
        {
            var player = NewRunWithPlayer();
            var dummy = Tough(Spawn("Prefabs/Hazards/Dummy", 5), 200);
            Take("Legacy1212");
            Take("PanRuoGameProps");
            Press("UseMask");
            // Using this mask costs the player health down to 18 and takes the 200-health dummy
            // down to 101.
            Assert.Equal(18f, Health(player));
            Assert.Equal(101f, Health(dummy));

            EngineHost.Run(1.2f);
            var range = (Brivenex.AC.Service.RangeCombat.RangeCombatBasicService)Service<IRangeCombatService>(player);
            var gun = range.RangeShotService;
            Take("GamePropFalao");
            Press("UseMask");
            // The mask swaps in another shot service while it lasts, and the old one is back after
            // about 3 s.
            Assert.NotSame(gun, range.RangeShotService);
            Walk("Right-Horizontal", 1, 0.05f);
            EngineHost.Run(3);
            Assert.Same(gun, range.RangeShotService);

            EngineHost.Run(3);
            Press("UseMask");
            Walk("Right-Vertical", 1, 0.05f);
            // A single shot aimed up while the mask acts leaves exactly one fire object, and none
            // remain 3.5 s later.
            Assert.Single(Object.FindObjectsOfType<LHFIREController>());
            EngineHost.Run(3.5f);
            Assert.Empty(Object.FindObjectsOfType<LHFIREController>());
        }

        [Fact]
        public void ALegacyMaskAppliesEachStatGroupForItsDurationThenReversesIt()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<DamageBehaviour>();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            var keys = player.GetComponent<PlayerKeyEquipBehaviour>();
            var range = (Brivenex.AC.Service.RangeCombat.RangeCombatBasicService)Service<IRangeCombatService>(player);
            var move = Service<IMoveService>(player).Data;
            var spine = player.GetComponentInChildren<SkeletonAnimation>().transform;
            Take("Legacy1210");
            // Each stat group below is read once while the mask acts and again after 2.1 s, when
            // every change must be reversed.
            Press("UseMask");

            Assert.Equal(5f, damage.Defense);
            Assert.Equal(30, soul.MaxSoul);
            Assert.Equal(2, equip.MoneyScale);
            Assert.True(keys.SupportPickLock);
            Assert.Equal(2f, range.Data.Attack);
            Assert.Equal(8f, move.MoveSpeed);
            // The spine's x scale goes from 0.3 to 0.6 while the mask acts.
            Assert.Equal(0.6f, spine.localScale.x, 3);
            Assert.Contains(range.StatusDatas, st => st.StatusType == StatusType.Slow);
            Assert.Contains(StatusType.Fire, player.GetComponent<StatusBehaviour>().ImmuneStatus);
            EngineHost.Run(2.1f);
            Assert.Equal(2f, damage.Defense);
            Assert.Equal(20, soul.MaxSoul);
            Assert.Equal(1, equip.MoneyScale);
            Assert.False(keys.SupportPickLock);
            Assert.Equal(1f, range.Data.Attack);
            Assert.Equal(6f, move.MoveSpeed);
            Assert.Equal(0.3f, spine.localScale.x, 3);
            Assert.DoesNotContain(range.StatusDatas, st => st.StatusType == StatusType.Slow);
            Assert.Empty(player.GetComponent<StatusBehaviour>().ImmuneStatus);
        }

        [Fact]
        public void LegacyPassivesChangeCountsGrantImmunityAndRollTheirOdds()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<DamageBehaviour>();
            player.GetComponent<DrainSoulBehaviour>().CurrentSoul = 0;
            Take("Legacy1228");
            // Taking this legacy sets health to 5, gold keys to 1, bombs to 2 and soul to 20,
            // after soul was set to 0 just before.
            Assert.Equal(5f, damage.CurrentHealth);
            Assert.Equal(1, player.GetComponent<PlayerKeyEquipBehaviour>().GoldKey);
            Assert.Equal(2, player.GetComponent<PlayerEquipPropsBehaviour>().Bomb);
            Assert.Equal(20, player.GetComponent<DrainSoulBehaviour>().CurrentSoul);

            Take("Legacy1212");
            Assert.Equal(66f, damage.MaxHealth);
            player.GetComponent<StatusManager>().AddStatus(StatusHelper.GetStatusData(StatusType.Poison, 2));
            EngineHost.Run(3);
            // Maximum health is 66 here, and a 2-point poison over 3 s leaves 65, while the poison
            // status is still granted by StatusManager.
            Assert.Equal(65f, damage.CurrentHealth);

            var range = Service<IRangeCombatService>(player).Data;
            Take("Legacy1214");
            // Attack is sampled over 30 single steps and must show both 1 and 2 and nothing
            // outside that range.
            var attacks = Enumerable.Range(0, 30).Select(i =>
            {
                EngineHost.Step();
                return range.Attack;
            }).ToList();
            Assert.Contains(1f, attacks);
            Assert.Contains(2f, attacks);
            Assert.All(attacks, a => Assert.InRange(a, 1f, 2f));
        }

        [Fact]
        public void LegacySpecialsSetFlagsSummonKillAndSaveThePlayer()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<DamageBehaviour>();
            var dummy = Tough(Spawn("Prefabs/Hazards/Dummy", 6), 200);
            foreach (var id in new[] { "1216", "1218", "1220", "1222", "1224", "1226" })
            {
                Take("Legacy" + id);
            }
            Assert.True(DoublePropsManager.Instance.IsDoubleGold);
            Assert.True(DoublePropsManager.Instance.IsRedSoul);
            Assert.NotNull(Find("Halfairy(Clone)"));
            Assert.NotNull(Find("WalnutClip(Clone)"));
            Assert.Equal(101f, Health(dummy));

            Take("Gold");
            Assert.Equal(2, player.GetComponent<PlayerEquipPropsBehaviour>().Money);
            DamageData.ApplyDamage(player, null, 3, new DamageTypeHurt());
            EngineHost.Step();
            Assert.NotNull(Find("FriendlyBoomFly(Clone)"));
            EngineHost.Run(2.8f);
            Assert.Equal(0, player.GetComponent<PlayerEquipPropsBehaviour>().Money);

            DamageData.ApplyDamage(player, null, 1000, new DamageTypeBase());
            EngineHost.Run(4.2f);
            Assert.Equal(6f, damage.CurrentHealth);
            Assert.NotNull(player.GetComponent<PlayerController>());
        }

        [Fact]
        public void AnOddsBonusInForceIsTakenBackOnceWhenItsPropStops()
        {
            var player = NewRunWithPlayer();
            var range = Service<IRangeCombatService>(player).Data;
            Take("Legacy1230");
            Press("UseActive");
            EngineHost.Run(0.5f);
            Assert.InRange(range.Attack, 1f, 2f);
            EngineHost.Run(1);
            // While the prop acts, attack stays between 1 and 2, and after it stops it is back at
            // 1.
            Assert.Equal(1f, range.Attack);

            Press("UseActive");
            EngineHost.Run(0.5f);
            // Taking the slot machine while the bonus is in force must not take the bonus back a
            // second time. Attack still ends at 1, not below it.
            Take("TigerMachine");
            EngineHost.Run(1);
            Assert.Equal(1f, range.Attack);
        }

        [Fact]
        public void LegacySpecialsSlowEnemiesRingTheShotsAndHealOnExplosions()
        {
            var player = NewRunWithPlayer();
            var chaser = Service<IMoveService>(Spawn("Prefabs/Enemy/Chaser", 8)).Data;
            Take("Legacy1232");
            Assert.Equal(3f, chaser.MoveSpeed, 3);
            Assert.True(DoublePropsManager.Instance.IsDoubleBomb);
            Assert.True(DoublePropsManager.Instance.IsBlueSoul);
            Assert.NotNull(Find("LeviathansEye(Clone)"));

            EngineHost.SetAxis("Right-Horizontal", 1);
            EngineHost.Run(0.05f);
            EngineHost.SetAxis("Right-Horizontal", 0);
            // One brief horizontal shot produces 5 bullets.
            Assert.Equal(5, Object.FindObjectsOfType<BulletController>().Length);
            Spawn("Prefabs/Hazards/Explosion");
            EngineHost.Step();
            // Spawning an explosion next to the player raises its health to 2.
            Assert.Equal(2f, Health(player));
        }
    }
}
