/*
 * Tests passive props: stat changes, their undoing, bullet and gun changes, statuses on bullets,
 * chance effects, a saved play-time counter and drops on being hurt. Each test starts a fresh run,
 * takes props by spawning their spawner prefabs just beside the player through Pick, and reads the
 * result from the player's damage, soul, combat and move data, from shared singletons such as
 * WerewolfData, Bloodsucker and DoublePropsManager, or from objects that appear. Fire holds the
 * right stick to the right for a given time. Chance-driven tests repeat steps, levels or hits
 * until each expected outcome has been seen.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Manager.Other;
using Brivenex.AC.Other.Scene;
using Brivenex.AC.Prop;
using Brivenex.AC.Service.RangeShot;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class PassivePropTests
    {
        /// <summary>
        /// Hides Host's helper in this class; calling it through Host avoids recursing into this
        /// method.
        /// </summary>
        private static PlayerController NewRunWithPlayer()
        {
            return Host.NewRunWithPlayer().GetComponent<PlayerController>();
        }

        // Each spawner makes its prop on the player, who takes it on the next physics step.
        private static void Pick(params string[] names)
        {
            foreach (var name in names)
            {
                // Placed 0.4 units to the right, inside the player's reach.
                Spawn("Prefabs/Props/Any/" + name, 0.4f);
            }
            EngineHost.Run(0.1f);
        }

        /// <summary>
        /// Shoots right for the given time, then waits 0.1 s more with the stick released.
        /// </summary>
        private static void Fire(float seconds)
        {
            EngineHost.SetAxis("Right-Horizontal", 1);
            EngineHost.Run(seconds);
            EngineHost.SetAxis("Right-Horizontal", 0);
            EngineHost.Run(0.1f);
        }

        [Fact]
        public void FlatPassivesChangeThePlayersStatsAndTheWerewolfSetCallsItsFollower()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            var combat = Combat(player);
            // Baselines are read before any prop is taken, so the asserts can check deltas.
            var attack = combat.Data.Attack;
            var speed = player.ServiceLocator.GetInstance<IMoveService>().Data.MoveSpeed;
            var needle = Spawn("Prefabs/Hazards/Needle", 9);
            Pick("Tail", "WanShengJie", "ZhuaTao", "BlackArmor", "Fish", "Kylin", "Babel_Special_Turkey", "Skateboard",
                "StrongShield", "Babel_Tour_Keychain", "BableMask");

            Assert.Equal(11, player.GetComponent<PlayerEquipPropsBehaviour>().PassiveItemsBag.propList.Count);
            // Base defense 2 plus 3, 3 and 1 gives 9; max health 6 plus 40 and 10 gives 56, with
            // current health at 46.
            Assert.Equal(2 + 3 + 3 + 1, damage.Defense);
            Assert.Equal(6 + 40 + 10, damage.MaxHealth);
            Assert.Equal(46f, damage.CurrentHealth);
            Assert.Equal(soul.MaxSoul, soul.CurrentSoul);
            Assert.Equal(attack + 6 + 2, combat.Data.Attack);
            Assert.True(combat.Data.IsPenetrate);
            Assert.Equal(speed + 1, player.ServiceLocator.GetInstance<IMoveService>().Data.MoveSpeed);
            Assert.True(needle.GetComponent<NeedleDamageBehaviour>().NeverDamage);
            Assert.True(damage.IsDistinguishLHFireDamageType);
            Assert.True(DoublePropsManager.Instance.IsDoubleKey);
            Assert.True(player.GetComponent<PlayerEquipPropsBehaviour>().IsContainBableMask());
            Assert.Equal(3, WerewolfData.Instance.propList.Count);
            Assert.NotNull(Object.FindObjectOfType<ZhuaTaoFollow>());
            // Of all the props taken, only StrongShield lands in the Bloodsucker list.
            Assert.Equal(new[] { "StrongShield" }, Bloodsucker.Instance.propList);

            // A needle spawned after a level change is also disarmed, so the effect is not limited
            // to needles that existed when the prop was taken.
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Step();
            var later = Spawn("Prefabs/Hazards/Needle", 9);
            EngineHost.Run(0.2f);
            Assert.True(later.GetComponent<NeedleDamageBehaviour>().NeverDamage);
        }

        [Fact]
        public void UndoingPassivesTakesTheirEffectsBack()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            var combat = Combat(player);
            var attack = combat.Data.Attack;
            Pick("Tail", "WanShengJie", "ZhuaTao", "Kylin", "MitochondriaPassiveProp");
            foreach (var prop in player.GetComponent<PlayerEquipPropsBehaviour>().PassiveItemsBag.propList)
            {
                // Every passive is undone; the checks below expect the base values of 2 defense
                // and 6 max health.
                prop.Undo();
            }
            var mp = soul.CurrentSoul;
            // Soul is read before 2 s pass, so any mitochondria regeneration still running would
            // raise it.
            EngineHost.Run(2);

            Assert.Equal(2f, damage.Defense);
            Assert.Equal(6f, damage.MaxHealth);
            Assert.Equal(attack, combat.Data.Attack);
            Assert.False(combat.Data.IsPenetrate);
            Assert.Null(Object.FindObjectOfType<ZhuaTaoFollow>());
            Assert.Equal(mp, soul.CurrentSoul);
        }

        [Fact]
        public void WeaponPassivesChangeTheBulletsAndTheGun()
        {
            var player = NewRunWithPlayer();
            var combat = Combat(player);
            var attack = combat.Data.Attack;
            var cooling = combat.Data.FiringCooling;
            var speed = combat.Data.BulletSpeed;
            Pick("ShuQian");
            Fire(0.2f);
            Assert.NotNull(Find("ShuQian(Clone)"));
            // ShuQian adds 2 attack, and firing spawns a ShuQian object.
            Assert.Equal(attack + 2, combat.Data.Attack);

            Pick("LianDao", "Heart", "PengHu", "DoubleGun");
            Assert.Equal("PlayerMissile", combat.Data.BulletPrefabPath);
            Assert.True(combat.Data.IsCanBeDestroy);
            Assert.Equal(speed / 2, combat.Data.BulletSpeed);
            // The cooldown expected is the base plus 0.2, times 1.5, compared to 4 decimal places;
            // for a base of 0.3 that is 0.75.
            Assert.Equal((cooling + 0.2f) * 1.5f, combat.Data.FiringCooling, 4);
            // This 6 includes ShuQian's 2 from earlier.
            Assert.Equal(attack + 6, combat.Data.Attack);
            Assert.IsType<PlayerRandomSpiralShotService>(combat.RangeShotService);
            Assert.True(combat.Data.DoubleAim);
            Fire(0.2f);
            Assert.NotNull(Find("PlayerMissile(Clone)"));
        }

        [Fact]
        public void StatusPassivesPutTheirStatusesOnThePlayersBullets()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            // The target sits to the right at height 0.7, where Fire's rightward shots can strike
            // it.
            Spawn("Prefabs/Target", 6, 0.7f);
            Pick("Shihua", "Moster_Corner", "Chaos_Arrow", "Cupid_Arrow", "Fire", "Tooth", "Cloak", "GaiYinZhiXue");

            var types = Combat(player).StatusDatas.Select(s => s.StatusType);
            // The statuses listed follow the order in which the props were picked.
            Assert.Equal(new[] { StatusType.ShiHua, StatusType.Fear, StatusType.Chaos, StatusType.Cupid, StatusType.Fire,
                StatusType.AddHealth, StatusType.AddAttack, StatusType.AddSoul }, types);
            Assert.Equal(new[] { "Tooth", "Cloak", "GaiYinZhiXue" }, Bloodsucker.Instance.propList);

            // Health starts at 3 and soul at 0 here; after hits they rise to 4 and 1.
            damage.CurrentHealth = 3;
            Fire(0.1f);
            EngineHost.Run(0.5f);
            Assert.Equal(4f, damage.CurrentHealth);
            Assert.Equal(1f, soul.CurrentSoul);
        }

        [Fact]
        public void ChancePassivesSometimesChangeTheGunAndMpComesBackWithTimeAndShots()
        {
            var player = NewRunWithPlayer();
            var combat = Combat(player);
            var soul = player.GetComponent<DrainSoulBehaviour>();
            Pick("Brain", "JianNang", "BaZhuaFish");
            bool fourWays = false, oneWay = false, big = false, seven = false;
            // Each flag sticks once seen, so over 120 frames the aim must be both four-way and
            // one-way at some point, and scale 2 and bullet count 8 must each occur.
            for (var i = 0; i < 120; i++)
            {
                EngineHost.Step();
                fourWays |= combat.Data.FourDirectionAim;
                oneWay |= !combat.Data.FourDirectionAim;
                big |= combat.Data.BulletScale == 2;
                seven |= combat.Data.BulletNum == 8;
            }
            Assert.True(fourWays && oneWay && big && seven);

            var before = soul.CurrentSoul;
            Pick("MitochondriaPassiveProp");
            EngineHost.Run(1.9f);
            // Mitochondria adds 1 soul within 1.9 s and shows its "Add blue_1" effect.
            Assert.Equal(before + 1, soul.CurrentSoul);
            Assert.NotNull(Find("Add blue_1(Clone)"));
        }

        [Fact]
        public void LinasPortraitGivesThreeMpForEachBulletFired()
        {
            var player = NewRunWithPlayer();
            var soul = player.GetComponent<DrainSoulBehaviour>();
            Pick("Portrait_lina");
            Fire(0.05f);
            // Three soul are expected per bullet in one volley, scaled by BulletNum.
            Assert.Equal(3f * Combat(player).Data.BulletNum, soul.CurrentSoul);
        }

        [Fact]
        public void BigSlowTimeAddsAttackEachHourPlayedAndSavesTheTime()
        {
            var player = NewRunWithPlayer();
            var combat = Combat(player);
            var attack = combat.Data.Attack;
            // The private save path is read by reflection; its folder is created because Reset
            // deletes the data folder.
            var path = (string)typeof(BigSlowTimeData).GetField("Filepath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The online time is half a second short of an hour, so the first second completes the
            // hour and adds 0.1 attack.
            var save = new SaveData { totalTime = 5, onlineTime = 3599.5f };
            // The file is written AES-encrypted with the same key that DecryptFileNoSave uses to
            // read it back below.
            File.WriteAllBytes(path, Utils.AES.AESEncrypt(Encoding.UTF8.GetBytes(JsonHelper.Serialize(save)), "SAVE_FILE_KEY_PLACEHOLDER"));
            Pick("BigSlowTime");
            Assert.NotNull(Find("BigSlowFollow(Clone)"));

            EngineHost.Run(1);
            Assert.Equal(attack + 0.1f, combat.Data.Attack, 4);
            EngineHost.Run(1);
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);
            save = JsonHelper.Deserialize<SaveData>(Utils.FileEncrypt.DecryptFileNoSave(path, "SAVE_FILE_KEY_PLACEHOLDER"));
            Assert.Equal(4, save.totalTime);
            // About 2.1 s run after the hour completes at 3600, leaving roughly 1.6 s of new
            // online time.
            Assert.InRange(save.onlineTime, 1.3f, 1.8f);
        }

        [Fact]
        public void ZhanTieJianSometimesKillsEveryEnemyOfANewLevel()
        {
            NewRunWithPlayer();
            Pick("ZhanTieJian");
            var killed = 0;
            // The test tries up to six new levels until a hit lands; both dummies must die
            // together.
            for (var i = 0; i < 6 && killed == 0; i++)
            {
                SceneManager.Instance.LoadNextLevel();
                EngineHost.Step();
                var enemies = new[] { Spawn("Prefabs/Hazards/Dummy", 5, 3), Spawn("Prefabs/Hazards/Dummy", -5, 3) };
                EngineHost.Run(1.5f);
                killed = enemies.Count(e => e.GetComponent<DamageBehaviour>().CurrentHealth <= 0);
            }
            Assert.Equal(2, killed);
            Assert.NotNull(Find("Zhantiejian(Clone)"));
        }

        [Fact]
        public void TheBoxerHidesThePlayerOnEachLevelUntilHeAttacks()
        {
            var player = NewRunWithPlayer();
            Pick("Boxer");
            Assert.True(player.IsVisible);

            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);
            Assert.False(player.IsVisible);
            Fire(0.1f);
            Assert.True(player.IsVisible);
        }

        [Fact]
        public void BeingHurtSometimesDropsAnHpSoulAnMpSoulOrABombUntilTheirPropsAreGone()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            // Applies 25 hurts of 3 each and compares the objects before and after each one. New
            // souls are recorded as "Type Value" and new props by name, and the set merges
            // repeated drops. Health is refilled, and 1.1 s passes between hits.
            System.Collections.Generic.HashSet<string> Drops()
            {
                var drops = new System.Collections.Generic.HashSet<string>();
                for (var i = 0; i < 25; i++)
                {
                    var before = Object.FindObjectsOfType<GameObject>().ToList();
                    DamageData.ApplyDamage(player.gameObject, null, 3, new DamageTypeHurt());
                    foreach (var soul in Object.FindObjectsOfType<SoulController>().Where(s => !before.Contains(s.gameObject)))
                    {
                        drops.Add(soul.Type + " " + soul.SoulValue);
                    }
                    foreach (var prop in Object.FindObjectsOfType<GameProp>().Where(p => !before.Contains(p.gameObject)))
                    {
                        drops.Add(prop.GetData().Name);
                    }
                    damage.CurrentHealth = damage.MaxHealth;
                    EngineHost.Run(1.1f);
                }
                return drops;
            }
            Pick("Virgin", "WhiteSheep", "Lion");
            Assert.Equal(new[] { "HP 10", "MP 5", "炸弹" }, Drops().OrderBy(d => d));

            Pick("BaGua");
            player.GetComponent<DrainSoulBehaviour>().CurrentSoul = 20;
            // With 20 soul, using BaGua takes props away while the player survives.
            Press("UseActive");
            Assert.True(player.gameObject.activeSelf);
            var held = player.GetComponent<PlayerEquipPropsBehaviour>().PassiveItemsBag.propList;
            var kept = new[] { held.OfType<VirginData>().Any() ? "HP 10" : null, held.OfType<WhiteSheepData>().Any() ? "MP 5" : null, held.OfType<LionData>().Any() ? "炸弹" : null };
            // Drops from now on must come only from those of the three props the player still
            // holds.
            Assert.Subset(new System.Collections.Generic.HashSet<string>(kept), Drops());
        }
    }
}
