/*
 * Exercises companion props and allies in full scenes: each test starts a run with a player,
 * spawns prefabs, advances simulated time through EngineHost, and then checks positions, health,
 * animation names and counts. Spawned objects are looked up afterwards by their instantiated name
 * rather than kept as references, because most of them are created by other objects during the
 * run. Timings in the Run calls are the windows the assertions depend on, so shortening one can
 * move an assertion to before the behaviour it checks.
 */
using System.Linq;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class CompanionTests
    {
        /// <summary>
        /// Unity names instantiated copies of a prefab with a "(Clone)" suffix, so callers pass the
        /// bare prefab name. The first match wins, and null is returned when no such object exists,
        /// which the Null assertions rely on.
        /// </summary>
        private static GameObject Find(string name)
        {
            return Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name + "(Clone)");
        }

        [Fact]
        public void CockroachesAndTheSpiderGoToTheNewLevelsRespawnPoints()
        {
            var player = NewRunWithPlayer();
            // The first respawn point sits at (5, 5). The new level later gets its own point at
            // (-6, 4), and the companions are expected to relocate to it.
            Spawn("Prefabs/XiaoQiangRespawn", 5, 5);
            Spawn("Prefabs/Props/Any/ZhongCao");
            Spawn("Prefabs/Props/Any/Mink");
            Spawn("Prefabs/Props/Any/LittleBlueUmbrella");
            EngineHost.Run(0.3f);
            Assert.NotNull(Find("FriendlySpider"));
            Assert.Null(Find("FriendlyCockroach"));

            // A single Step after loading lets the level change settle before the new respawn
            // point is spawned. Without it the point could be created in the old level.
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Step();
            Spawn("Prefabs/XiaoQiangRespawn", -6, 4);
            EngineHost.Run(0.3f);
            Near(-6, 4, Find("FriendlyCockroach"), 0.1f);
            Near(-6, 4, Find("FriendlySpider"), 3);
            Assert.NotNull(Find("FriendlyPoisionFly"));
            Assert.Equal(1, player.GetComponent<PlayerController>().XiaoQiangCurrentNum);
        }

        [Fact]
        public void TheSwordHuntsAnEnemyTheClawStrikesOnceAndTheTreeDrops()
        {
            var player = NewRunWithPlayer(4);
            Spawn("Prefabs/Props/Any/Sword", 4);
            Spawn("Prefabs/Props/Any/LionZhua", 4);
            Spawn("Prefabs/Props/Any/ChrismasTree", 4);
            var dummy = Spawn("Prefabs/Hazards/Dummy").GetComponent<DamageBehaviour>();
            var enemy = Spawn("Prefabs/Enemy/Enemy", 12, 8).GetComponent<DamageBehaviour>();
            EngineHost.Run(0.2f);
            // The player is moved only after 0.2 seconds, so the followers have already attached.
            // Moving to (4, -5) changes where the sword, claw and tree act relative to the dummy
            // at the origin and the enemy at (12, 8).
            player.transform.position = new Vector3(4, -5, 0);
            EngineHost.Run(2.2f);
            // The dummy is expected to sit at exactly 11 after 2.2 seconds, and no ZekeFriendly
            // should exist yet. The next 0.8 seconds must then finish the enemy.
            Assert.Equal(11f, dummy.CurrentHealth);
            Assert.Null(Find("ZekeFriendly"));

            EngineHost.Run(0.8f);
            Assert.True(enemy.CurrentHealth <= 0);
            Assert.Equal("Attack", Find("SwordFollow").GetComponent<SkeletonAnimation>().AnimationName);
            var tree = Find("ChrismasTreeFollow").transform.position;
            // Exactly one root-level clone, other than the tree itself, must lie within 0.1 of the
            // tree. That object is the drop.
            Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.transform.parent == null && g.name.EndsWith("(Clone)") && !g.name.StartsWith("Chrismas") && Vector3.Distance(g.transform.position, tree) < 0.1f);
        }

        [Fact]
        public void TheFireBabyFollowsAndShootsOncePerCooldownWhereTheRightStickAims()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/Props/Any/FireBaby", 1.5f);
            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(0.7f);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(0.5f);
            var baby = Find("FireBaby");
            Assert.True(baby.transform.position.x > 2);
            var fired = 0;
            // The counter is subscribed only after the follow phase, so it counts only the shots
            // aimed with the right stick.
            baby.GetComponent<FireBabyController>().ServiceLocator.GetInstance<IRangeCombatService>().OnReadyFired += (s, e) => fired++;

            EngineHost.SetAxis("Right-Horizontal", 1);
            EngineHost.Run(0.1f);
            var spine = baby.GetComponentInChildren<SkeletonAnimation>();
            Assert.Equal("Right_Attack", spine.AnimationName);
            EngineHost.Run(1.1f);
            Assert.Equal("Right_Idle", spine.AnimationName);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Right-Horizontal", 0);
            // Holding the right stick for 1.7 seconds must give exactly two shots. With
            // Right_Attack at 0.1 seconds and Right_Idle by 1.2 seconds, that means one shot per
            // cooldown rather than one per frame.
            Assert.Equal(2, fired);
        }

        [Fact]
        public void TheServantPatrolsAndDrawsHalfTheShootersFire()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/AstarPath");
            Spawn("Prefabs/Props/Any/Servant");
            // Six shooters stand at y = 6 with x = -10, -6, -2, 2, 6, 10, which is -10 + 4i for i
            // from 0 to 5.
            var shooters = Enumerable.Range(0, 6).Select(i => Spawn("Prefabs/Shooters/Linear", -10 + 4 * i, 6)).ToArray();
            EngineHost.Run(1);
            var eye = Find("LeviathansEye");
            Assert.True(eye.transform.position.magnitude > 1);

            var targets = shooters.Select(s => s.GetComponent<EnemyController>().ServiceLocator.GetInstance<CombatTargetFindingAi>()).ToArray();
            // Between one and five of the six shooters must be aiming at the eye, so it draws only
            // part of the fire. Every shooter must be aiming at either the eye or the origin.
            Assert.InRange(targets.Count(t => t.TargetTransform.Position == eye.transform.position), 1, 5);
            Assert.All(targets, t => Assert.Contains(t.TargetTransform.Position, new[] { eye.transform.position, Vector3.zero }));
        }

        [Fact]
        public void TheWalnutFallsOntoAnEnemy()
        {
            NewRunWithPlayer();
            var enemy = Spawn("Prefabs/Enemy/Enemy", 3, 2).GetComponent<DamageBehaviour>();
            Spawn("Prefabs/AsyLoader/WalnutClip");
            EngineHost.Run(8.5f);
            Assert.Equal(1f, enemy.CurrentHealth);
            Assert.Equal(48f, Find("WalnutClip").transform.position.y);
        }

        [Fact]
        public void TheHalfairyRevivesThePlayerOnce()
        {
            var player = NewRunWithPlayer();
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            var fairy = Spawn("Prefabs/AsyLoader/Halfairy");
            EngineHost.Run(0.2f);
            DamageData.ApplyDamage(player, null, 1000, new DamageTypeHurt());
            EngineHost.Run(2.7f);
            Assert.Equal("Pray", fairy.GetComponent<SkeletonAnimation>().AnimationName);
            EngineHost.Run(1.5f);
            Assert.Equal(damage.MaxHealth, damage.CurrentHealth);
            Assert.False(fairy.activeSelf);

            EngineHost.Run(1.5f);
            DamageData.ApplyDamage(player, null, 1000, new DamageTypeHurt());
            // After the single revive has been used, a second lethal hit must destroy the player.
            // Unity's overloaded == makes a destroyed object compare equal to null.
            EngineHost.Run(5);
            Assert.True(player == null);
        }
    }
}
