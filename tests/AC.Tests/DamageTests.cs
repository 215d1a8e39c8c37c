/*
 * Checks how damage, death, extra lives, statuses and boss parts behave. Some tests use bare
 * characters built in code and others use prefabs spawned into a loaded first level with the
 * player. Damage is always delivered through DamageData.ApplyDamage with a damage type that
 * decides how the hit is counted. Time is advanced in the engine host, so timed effects can be
 * seen both while they act and after they end.
 */
using System.Collections.Generic;
using System.IO;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Data.Effect;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;
using Brivenex.AC.PartialDamage;
using Brivenex.AC.UI;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class DamageTests
    {
        /// <summary>
        /// Loads the first level, adds the camera and player, and settles for 0.1 s after each. It
        /// returns the data directory from Host.Reset so tests can read the saved GameInfo.json.
        /// </summary>
        private static string NewRunWithPlayer(out GameObject player)
        {
            var data = Host.Reset();
            SceneManager.Instance.LoadFirstLevel();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/MainCamera");
            player = Spawn("Prefabs/Player");
            EngineHost.Run(0.1f);
            return data;
        }

        private static T Character<T>(string name, float health) where T : DamageBehaviour
        {
            // Builds an enemy-tagged object with a collider, the given damage behaviour, full
            // health and an EnemyController. This is the least needed for ApplyDamage to reach it.
            var go = new GameObject(name);
            go.tag = "Enemy";
            go.AddComponent<BoxCollider>();
            var damage = go.AddComponent<T>();
            damage.MaxHealth = health;
            damage.CurrentHealth = health;
            go.AddComponent<Controller.Enemy.EnemyController>();
            return damage;
        }

        [Fact]
        public void ACharacterLosesHealthPastItsDefenceAndDies()
        {
            Host.Reset();
            var damage = Character<EnemyDamageBehaviour>("Enemy", 10);
            var enemy = damage.gameObject;
            EngineHost.Run(0.1f);
            var events = "";
            damage.OnNearDeaded += (o, e) => events += "near ";
            damage.OnInjuried += (o, e) => events += "hurt ";
            damage.OnPreviewDestroy += (o, e) => events += "preview ";
            damage.OnDestroyed += (o, e) => events += "destroyed";

            DamageData.ApplyDamage(enemy, null, 3, new DamageTypeHurt());
            // The hurt hits here lose 2 for 3, 1 for 1 and 1 for 0.2, while the 5-point explode
            // hit loses all 5. The last hurt hit of 2 kills the character from 1.
            Assert.Equal(8f, damage.CurrentHealth);
            DamageData.ApplyDamage(enemy, null, 1, new DamageTypeHurt());
            Assert.Equal(7f, damage.CurrentHealth);
            DamageData.ApplyDamage(enemy, null, 5, new DamageTypeExplode());
            Assert.Equal(2f, damage.CurrentHealth);
            DamageData.ApplyDamage(enemy, null, 0.2f, new DamageTypeHurt());
            Assert.Equal(1f, damage.CurrentHealth);
            DamageData.ApplyDamage(enemy, null, 2, new DamageTypeHurt());

            // The expected string fixes the order of the events raised by the five hits, ending
            // with preview then destroyed.
            Assert.Equal("hurt hurt near hurt hurt hurt preview destroyed", events);
            Assert.False(enemy.GetComponent<CharBasicController>().Enabled);
        }

        [Fact]
        public void AnEnemyDiesAndDropsASoulItsDeathEffectAndAProp()
        {
            Host.Reset();
            var enemy = Spawn("Prefabs/Enemy/Enemy", 2);
            EngineHost.Run(0.1f);

            DamageData.ApplyDamage(enemy, null, 100, new DamageTypeHurt());
            // The collider is off at once after the killing hit, before the drops appear.
            Assert.False(enemy.GetComponent<Collider>().enabled);
            EngineHost.Run(0.8f);

            // The soul drops where the enemy stood at x = 2 and is worth 5. The enemy object
            // itself is gone by 1.1 s.
            Assert.Equal(new Vector3(2, 0, 0), Find("Soul(Clone)").transform.position);
            Assert.Equal(5, Find("Soul(Clone)").GetComponent<SoulController>().SoulValue);
            Assert.NotNull(Find("Key(Clone)"));
            Assert.NotNull(Find("Death(Clone)"));
            EngineHost.Run(0.3f);
            Assert.False(enemy);
        }

        [Fact]
        public void ThePlayerSpendsAnExtraLifeThenTheGameIsOver()
        {
            var data = NewRunWithPlayer(out var player);
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            damage.CurrentLifeUp = 2;

            DamageData.ApplyDamage(player, null, 1000, new DamageTypeHurt());
            EngineHost.Run(2);
            // The first fatal hit spends one extra life, shows the recovery effect and disables
            // the controller until about 4.1 s in.
            Assert.Equal(1, damage.CurrentLifeUp);
            Assert.NotNull(Find("PlayerRecovery(Clone)"));
            Assert.False(player.GetComponent<PlayerController>().Enabled);
            EngineHost.Run(2.1f);
            Assert.True(player.GetComponent<PlayerController>().Enabled);
            Assert.Equal(6f, damage.CurrentHealth);
            DamageData.ApplyDamage(player, null, 1000, new DamageTypeHurt());
            // Right after recovering, a 1000-point hit leaves health at 6.
            Assert.Equal(6f, damage.CurrentHealth);

            EngineHost.Run(1.1f);
            DamageData.ApplyDamage(player, null, 1000, new DamageTypeHurt());
            EngineHost.Run(1.1f);
            // With CurrentLifeUp at 1, the next fatal hit ends the run. The player is destroyed,
            // GameOver appears, and the save gains a PlayerDead entry.
            Assert.False(player);
            Assert.NotNull(Find("GameOver(Clone)"));
            Assert.Contains("\"PlayerDead\":", File.ReadAllText(Path.Combine(data, "GameInfo.json")));
        }

        [Fact]
        public void AHitMakesThePlayerFlashForItsGodModeTime()
        {
            NewRunWithPlayer(out var player);
            var godMode = player.GetComponent<PlayerController>().ServiceLocator.GetInstance<IGodModeService>();

            DamageData.ApplyDamage(player, null, 3, new DamageTypeHurt());
            EngineHost.Run(0.5f);
            Assert.True(godMode.IsGodMode);
            // The god mode after a 3-point hit is on at 0.5 s and off by 1.1 s.
            EngineHost.Run(0.6f);
            Assert.False(godMode.IsGodMode);
        }

        [Fact]
        public void TouchingAStatusEnemyPoisonsAndSlowsThePlayerForSixSeconds()
        {
            NewRunWithPlayer(out var player);
            var move = player.GetComponent<PlayerController>().ServiceLocator.GetInstance<IMoveService>().Data;
            move.MoveSpeed = 10;
            player.GetComponent<PlayerDamageBehaviour>().MaxHealth = 50;
            player.GetComponent<PlayerDamageBehaviour>().CurrentHealth = 50;
            Spawn("Prefabs/Enemy/StatusEnemy");
            EngineHost.Run(0.1f);
            // The enemy is removed after one touch, so only the statuses from that touch act.
            Object.Destroy(Find("StatusEnemy(Clone)"));

            Assert.Equal(45f, player.GetComponent<PlayerDamageBehaviour>().CurrentHealth);
            Assert.Equal(6f, move.MoveSpeed, 3);
            EngineHost.Run(6.5f);
            // Touching it costs 5 at once and slows speed from 10 to 6. After 6.5 s health is 20
            // and speed is back at 10.
            Assert.Equal(20f, player.GetComponent<PlayerDamageBehaviour>().CurrentHealth);
            Assert.Equal(10f, move.MoveSpeed, 3);

            player.GetComponent<PlayerDamageBehaviour>().CurrentHealth = 10;
            Spawn("Prefabs/Enemy/StatusEnemy");
            EngineHost.Run(0.1f);
            Object.Destroy(Find("StatusEnemy(Clone)"));
            EngineHost.Run(2.5f);
            Assert.False(player);
            // A second touch at health 10 kills by poison, which counts as a poison death and not
            // as an expose death.
            Assert.Equal(1, KillCount("PlayerPosionDead"));
            Assert.Equal(0, KillCount("PlayerExposeDead"));
        }

        [Fact]
        public void DebugButtonsHealKillAndFillTheSoul()
        {
            NewRunWithPlayer(out var player);
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            damage.CurrentHealth = 2;
            // Bomb is held for the whole test while Confirm, then Cancel, then Map is pressed.
            EngineHost.SetButton("Bomb", true);
            EngineHost.SetButton("Confirm", true);
            EngineHost.Run(0.1f);
            EngineHost.SetButton("Confirm", false);
            EngineHost.SetButton("Cancel", true);
            EngineHost.Run(0.5f);
            // Confirm is expected to heal to 6 from 2 and Cancel to fill soul to 20. Map then
            // drops health to 0.
            Assert.Equal(6f, damage.CurrentHealth);
            Assert.Equal(20, player.GetComponent<DrainSoulBehaviour>().CurrentSoul);
            EngineHost.SetButton("Cancel", false);
            EngineHost.SetButton("Map", true);
            EngineHost.Run(0.5f);
            Assert.Equal(0f, damage.CurrentHealth);
        }

        [Fact]
        public void ReSaveRestoresTheSnapshotThreeSecondsLater()
        {
            NewRunWithPlayer(out var player);
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var equip = player.GetComponent<PlayerEquipPropsBehaviour>();
            equip.Money = 9;
            // The ReSave bonus is used while money is 9. The later changes to health 3 and money 1
            // are undone after about 3 s, with health read as 6.
            EffectManager.GetInstant(player).UsedBonus(new BonusEffectData { TargetBehaviour = (int)BasicBehaviourType.Special, TargetProperty = (int)SpecialMask.ReSave });
            damage.CurrentHealth = 3;
            equip.Money = 1;
            EngineHost.Run(3.1f);
            Assert.Equal(6f, damage.CurrentHealth);
            Assert.Equal(9, equip.Money);
        }

        [Fact]
        public void DeathVariantsRecoverSpendLivesOrLeaveSomethingBehind()
        {
            NewRunWithPlayer(out var player);
            // XiaoQiangCurrentNum starts at 2 so its drop to 1 shows that the friendly one's death
            // was counted.
            player.GetComponent<PlayerController>().XiaoQiangCurrentNum = 2;
            var candle = Character<EnemyDamageRecoveryBehaviour>("Candle", 4);
            var elexander = Character<ElexanderDamageBehaviour>("Elexander", 4);
            elexander.CurrentLifeUp = 2;
            var xiaoQiang = Character<FriendlyXiaoQiangDamageBehaviour>("XiaoQiang", 4);
            var fly = Character<FriendlyPoisionFlyDamageBehaviour>("Fly", 4);
            var recovered = 0;
            candle.OnRecoveryLifeUped += (o, e) => recovered++;
            EngineHost.Run(0.1f);
            foreach (var damage in new DamageBehaviour[] { candle, elexander, xiaoQiang, fly })
            {
                DamageData.ApplyDamage(damage.gameObject, null, 10, new DamageTypeExplode());
            }
            // All four characters are dealt a 10-point explode hit, more than their 4 health, and
            // the test then waits 4.1 s.
            EngineHost.Run(4.1f);
            Assert.Equal(4f, elexander.CurrentHealth);
            // Elexander is back at 4 health with one life fewer. The fly leaves another fly
            // behind, and the candle is still at 0.
            Assert.Equal(1, elexander.CurrentLifeUp);
            Assert.Equal(1, player.GetComponent<PlayerController>().XiaoQiangCurrentNum);
            Assert.NotNull(Find("FriendlyPoisionFly(Clone)"));
            Assert.Equal(0f, candle.CurrentHealth);
            EngineHost.Run(1);
            Assert.Equal(1, recovered);
            // A second later the candle has recovered exactly once, to full health 4, and is
            // enabled.
            Assert.Equal(4f, candle.CurrentHealth);
            Assert.True(candle.enabled);
        }

        [Fact]
        public void ABossPartPassesDamageToTheCoreAndTheCoresDeathHidesTheHpBar()
        {
            Host.Reset();
            var core = Character<ManagePartialDamageBehaviour>("Boss", 100);
            var part = new GameObject("Arm");
            part.transform.SetParent(core.transform);
            var arm = part.AddComponent<PartialDamageBehaviour>();
            arm.IsAssociateParent = true;
            var bar = new GameObject("BossHpBar");
            new GameObject("BossHP").AddComponent<BossHP>()._bossHpUI = bar;
            var manager = new GameObject("BossManager").AddComponent<BossManager>();
            manager._bossCoreDamage = core;
            var head = Character<EnemyDamageBehaviour>("Head", 10);
            var hud = new GameObject("Hud");
            hud.transform.SetParent(head.transform);
            var panel = hud.AddComponent<UIPanel>();
            hud.AddComponent<Behaviour.Other.UpdateBossUIDepth>();
            new GameObject("Panel").AddComponent<UIPanel>().depth = 4;
            EngineHost.Run(0.1f);
            DamageData.ApplyDamage(head.gameObject, null, 3, new DamageTypeHurt());
            // Hurting the head lifts its HUD panel to depth 5, one above the other panel at depth
            // 4.
            Assert.Equal(5, panel.depth);
            // The arm is expected to report a maximum health of 20.
            Assert.Equal(20f, arm.MaxHealth);

            DamageData.ApplyDamage(part, null, 30, new DamageTypeIgnoreDefense());
            Assert.Equal(70f, core.CurrentHealth);
            // Damage to the arm ignores defence and lands on the core: 30 leaves the core at 70 of
            // 100, which gives HpPercent 0.7.
            Assert.Equal(0.7f, manager.HpPercent, 3);
            DamageData.ApplyDamage(part, null, 70, new DamageTypeIgnoreDefense());
            // The next 70 takes the core to 0, and the boss HP bar is hidden.
            Assert.False(bar.activeSelf);
        }

        [Fact]
        public void EachStatusKindDoesItsEffectUntilItsTimeIsOut()
        {
            NewRunWithPlayer(out var player);
            var services = player.GetComponent<PlayerController>().ServiceLocator;
            var move = services.GetInstance<IMoveService>();
            var range = services.GetInstance<IRangeCombatService>();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var status = player.GetComponent<StatusBehaviour>();
            var attack = range.Data.Attack;
            damage.CurrentHealth = 3;
            // Each status is added for 1 s and read after 0.1 s, then again 2 s later when all
            // should have ended.
            foreach (var type in new[] { StatusType.Chaos, StatusType.ShiHua, StatusType.God, StatusType.Cupid, StatusType.AddHealth, StatusType.AddAttack, StatusType.AddSoul })
            {
                status.AddStatus((StatusData)StatusHelper.GetStatusData(type, 1));
            }
            status.AddImmuneStatus(StatusType.Fire);
            // Fire is made immune before it is added.
            status.AddStatus((StatusData)StatusHelper.GetStatusData(StatusType.Fire, 1));
            EngineHost.Run(0.1f);

            Assert.True(move.Data.InvertMove && range.Data.InvertAim);
            Assert.False(move.CanRun || range.CanRun || damage.CanDamage);
            Assert.Equal(SoulType.HP, Find("Soul(Clone)").GetComponent<SoulController>().Type);
            Assert.NotNull(Find("Chaos Bolt(Clone)"));
            Assert.Equal(4f, damage.CurrentHealth);
            // While the statuses act, attack is 0.1 higher, health goes from 3 to 4 and soul is 1.
            // A soul of type HP and a chaos bolt are dropped.
            Assert.Equal(attack + 0.1f, range.Data.Attack, 3);
            Assert.Equal(1, player.GetComponent<DrainSoulBehaviour>().CurrentSoul);
            EngineHost.Run(2);
            Assert.False(move.Data.InvertMove || range.Data.InvertAim);
            Assert.True(move.CanRun && range.CanRun && damage.CanDamage);
            Assert.Equal(attack, range.Data.Attack, 3);
            // By 2 s later, moving, aiming and damage are restored and attack is back to its
            // start, while health has reached 6.
            Assert.Equal(6f, damage.CurrentHealth);
        }

        [Fact]
        public void StatusesCarriedByDamageTickOnTheTarget()
        {
            Host.Reset();
            var enemy = Character<EnemyDamageBehaviour>("Enemy", 100);
            enemy.gameObject.AddComponent<StatusBehaviour>();
            EngineHost.Run(0.1f);
            // A Probability of 0 makes StatusManager apply the fire status without a roll.
            var statuses = new List<StatusBase> { new FireStatus(3) { Probability = 0 }, StatusHelper.GetStatusData(StatusType.Poison, 2) };

            DamageData.ApplyDamage(enemy.gameObject, null, 1, new DamageTypeHurt(), statusDatas: statuses);
            EngineHost.Run(4);
            // After 4 s the 100-health enemy is at 75, counting the 1-point hit and both statuses.
            Assert.Equal(75f, enemy.CurrentHealth);
        }

        [Fact]
        public void AProbabilityStatusIsRolledOnce()
        {
            NewRunWithPlayer(out var player);
            var manager = player.GetComponent<StatusManager>();
            var status = player.GetComponent<StatusBehaviour>();
            foreach (var c in player.GetComponentsInChildren<Collider>())
            {
                // Turning off the player's colliders keeps dropped souls in the scene so they can
                // be counted.
                c.enabled = false;
            }
            for (var i = 0; i < 200; i++)
            {
                manager.AddStatus(new CupidStatus(0));
                status.AddStatus((StatusData)StatusHelper.GetStatusData(StatusType.Cupid, 0.01f, 0, 20));
                EngineHost.Step();
            }
            // Over 200 steps, each step adds one status through each path. The count of souls is
            // expected to fall between 60 and 100.
            Assert.InRange(Object.FindObjectsOfType<SoulController>().Length, 60, 100);
        }

        [Fact]
        public void DamageTypesGiveThePlayerSoulAttackAndHealth()
        {
            NewRunWithPlayer(out var player);
            var enemy = Spawn("Prefabs/Enemy/Enemy", 5);
            var range = player.GetComponent<PlayerController>().ServiceLocator.GetInstance<IRangeCombatService>();
            var attack = range.Data.Attack;
            player.GetComponent<PlayerDamageBehaviour>().CurrentHealth = 3;
            EngineHost.Run(0.1f);

            DamageData.ApplyDamage(enemy, null, 1, new DamageTypeAddSoul());
            DamageData.ApplyDamage(enemy, null, 1, new DamageTypeAddAttack());
            DamageData.ApplyDamage(enemy, null, 1, new DamageTypeAddHealth());
            Assert.Equal(1, player.GetComponent<DrainSoulBehaviour>().CurrentSoul);
            Assert.Equal(attack + 0.1f, range.Data.Attack, 3);
            // Each type adds to the player, not the enemy: 1 soul, attack up by 0.1 and health up
            // from 3 to 4. The attack bonus ends within 2.1 s.
            Assert.Equal(4f, player.GetComponent<PlayerDamageBehaviour>().CurrentHealth);
            EngineHost.Run(2.1f);
            Assert.Equal(attack, range.Data.Attack, 3);
        }

        [Fact]
        public void DamageIsIgnoredWhenTheTypeIsFilteredOrTheTargetCannotBeDamaged()
        {
            Host.Reset();
            var enemy = Character<EnemyDamageBehaviour>("Enemy", 10);
            // With explode types told apart, a plain hurt hit does nothing and only the explode
            // hit lowers health from 10 to 7.
            enemy.IsDistinguishExplodeDamageType = true;
            var damaged = 0;
            enemy.OnDamaged += (o, e) => damaged++;
            EngineHost.Run(0.1f);

            DamageData.ApplyDamage(enemy.gameObject, null, 3, new DamageTypeHurt());
            Assert.Equal(10f, enemy.CurrentHealth);
            DamageData.ApplyDamage(enemy.gameObject, null, 3, new DamageTypeExplode());
            Assert.Equal(7f, enemy.CurrentHealth);
            enemy.CanDamage = false;
            DamageData.ApplyDamage(enemy.gameObject, null, 3, new DamageTypeExplode());
            Assert.Equal(7f, enemy.CurrentHealth);
            // OnDamaged is raised for all three calls, including the ones that leave health
            // unchanged.
            Assert.Equal(3, damaged);
        }
    }
}
