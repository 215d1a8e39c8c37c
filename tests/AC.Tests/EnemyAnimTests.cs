using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation.Enemy;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Data;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    /// <summary>
    /// Checks which animation names enemy controllers select, by facing, stage and animation
    /// events.
    /// </summary>
    public class EnemyAnimTests
    {
        // what track 0 played, frame by frame, without repeats
        private static List<string> Played(SkeletonAnimation skeleton, float seconds)
        {
            // Steps one frame at a time. LastOrDefault is null on the empty list, so the first
            // non-null name is always recorded.
            var played = new List<string>();
            for (var t = 0f; t < seconds; t += EngineHost.FrameTime)
            {
                EngineHost.Step();
                if (played.LastOrDefault() != skeleton.AnimationName)
                {
                    played.Add(skeleton.AnimationName);
                }
            }
            return played;
        }

        /// <summary>
        /// The enemy spawns below and slightly left of the player, so the walk faces Up (or Right
        /// when only horizontal facings exist). The Vertical case still expects Down_Death.
        /// </summary>
        [Theory]
        [InlineData("AnimEnemy", AnimationDirectionType.All, "Up_", "Up_Death")]
        [InlineData("AnimEnemy", AnimationDirectionType.None, "", "Death")]
        [InlineData("AnimEnemy", AnimationDirectionType.Horizontal, "Right_", "Right_Death")]
        [InlineData("AnimEnemy", AnimationDirectionType.Vertical, "Up_", "Down_Death")]
        [InlineData("AnimEnemy", AnimationDirectionType.CombatHorizontal, "Right_", "Right_Death")]
        [InlineData("AnimGargoyle", AnimationDirectionType.All, "Back_Right_", "Back_Right_Death")]
        public void AnEnemyWalksAttacksOnItsAttackEventAndDiesByItsDirection(string prefab, AnimationDirectionType direction,
            string prefix, string death)
        {
            var player = NewRunWithPlayer(1, 4);
            var enemy = Spawn("Prefabs/Enemy/" + prefab, 0, -3);
            var skeleton = enemy.GetComponentInChildren<SkeletonAnimation>();
            // Overridden after spawn but before the first frame, so the controller picks its names
            // with this setting.
            enemy.GetComponentInChildren<EnemySpineAnimController>().DirectionSupport = direction;

            var played = Played(skeleton, 1.5f);
            Assert.Contains(prefix + "Walk", played);
            Assert.Contains(prefix + "Attack", played);
            Assert.True(player.GetComponent<DamageBehaviour>().CurrentHealth < 6);
            Assert.Equal(6, enemy.GetComponentInChildren<MeshRenderer>().sortingOrder);

            DamageData.ApplyDamage(enemy, null, 10, new DamageTypeHurt());
            EngineHost.Run(0.5f);
            Assert.Equal(death, skeleton.AnimationName);
        }

        [Fact]
        public void TheShieldWarriorsWalkEventsStopAndRestartIt()
        {
            NewRunWithPlayer(1, 5);
            var enemy = Spawn("Prefabs/Enemy/AnimShieldWarrior", 0, -4);
            var move = enemy.GetComponent<Behaviour.Config.MoveConfig>().Data;
            var speeds = new List<float>();
            // Speeds are recorded only on change. Because LastOrDefault on an empty float list is
            // 0, a starting speed of 0 would not appear as a first entry.
            for (var t = 0f; t < 1.2f; t += EngineHost.FrameTime)
            {
                EngineHost.Step();
                if (speeds.LastOrDefault() != move.MoveSpeed)
                {
                    speeds.Add(move.MoveSpeed);
                }
            }
            // Each walk event alternately stops (0) and restarts (2) the movement.
            Assert.Equal(new[] { 2f, 0, 2, 0, 2 }, speeds);
            Assert.Equal("Up_Walk", enemy.GetComponentInChildren<SkeletonAnimation>().AnimationName);

            DamageData.ApplyDamage(enemy, null, 10, new DamageTypeHurt());
            EngineHost.Run(0.1f);
            Assert.Equal("Up_Death", enemy.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        }

        [Fact]
        public void TheUneSleepsInItsFirstStageThenWakesAndDiesInItsSecond()
        {
            NewRunWithPlayer(-6, 0);
            var une = Spawn("Prefabs/Enemy/Une");
            var skeleton = une.GetComponentInChildren<SkeletonAnimation>();
            EngineHost.Run(0.5f);
            Assert.Equal("Idle1", skeleton.AnimationName);

            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(0.4f);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(0.1f);
            Assert.Equal("Awake", skeleton.AnimationName);
            DamageData.ApplyDamage(une, null, 100, new DamageTypeHurt());
            EngineHost.Run(0.1f);
            Assert.Equal("Death2", skeleton.AnimationName);
        }

        [Fact]
        public void ThePlayerMirrorPlaysThePlayersWalkAndAttackMirrored()
        {
            var player = NewRunWithPlayer(0, 0).GetComponentInChildren<SkeletonAnimation>();
            var mirror = Spawn("Prefabs/Enemy/PlayerMirror").GetComponentInChildren<SkeletonAnimation>();
            EngineHost.SetAxis("Vertical", 1);
            EngineHost.Run(0.3f);
            // A vertical move plays the opposite vertical name on the mirror.
            Assert.Equal(new[] { "Up_Walk", "Down_Walk" }, new[] { player.AnimationName, mirror.AnimationName });

            EngineHost.SetAxis("Right-Vertical", 1);
            EngineHost.Run(0.2f);
            Assert.Equal(new[] { "Up_Walk_Front_Attack", "Down_Walk_Front_Attack" }, new[] { player.AnimationName, mirror.AnimationName });
        }

        [Fact]
        public void AMultiRangeEnemyIdlesAndShootsOnItsAttackEvent()
        {
            NewRunWithPlayer(4, 4);
            var enemy = Spawn("Prefabs/Enemy/AnimMultiShooter");
            var skeleton = enemy.GetComponentInChildren<SkeletonAnimation>();
            var played = Played(skeleton, 0.3f);
            Assert.Equal("Attack", played.Last());
            // only the attached Linear shot, fired before the controller asked for its Attack event
            Assert.Single(Object.FindObjectsOfType<BulletController>());

            played = Played(skeleton, 0.5f);
            // Three more shots by 0.8 s, and the skeleton is back to Idle afterwards.
            Assert.Equal(4, Object.FindObjectsOfType<BulletController>().Length);
            Assert.Equal("Idle", played.Last());
        }

        /// <summary>
        /// The boxed value is compared with Equals against what the property returns, so it must be
        /// of the property's own type: 7f for a float, an enum member for an enum.
        /// </summary>
        [Theory]
        [InlineData("Chaser", "Brivenex.AC.AI.EnemyBasicAI", "SearchTick", 3f)]
        [InlineData("Rusher", "Brivenex.AC.EnemyRushTargetAI", "SearchTick", 3f)]
        [InlineData("Shooter", "Brivenex.AC.Behaviour.AI.PathFinding.PathFindingAi", "NextWayPointDistance", 2f)]
        [InlineData("Wanderer", "Brivenex.AC.Behaviour.AI.PathFinding.RichPathFindingAi", "NextWayPointDistance", 2f)]
        [InlineData("DeathShooter", "Brivenex.AC.Behaviour.AI.PathFinding.LinearPathFindingAi", "NextWayPointDistance", 2f)]
        [InlineData("Shooter", "Brivenex.AC.Controller.Enemy.EnemyController", "DepartmentType", EnemyDepartmentType.Natural)]
        [InlineData("MammonSword", "Brivenex.AC.Controller.Enemy.MammonSwordController", "CurrentDir", DirectionType.Up)]
        [InlineData("Sniper", "Brivenex.AC.Behaviour.AI.Enemy.EnemySniperFlashAi", "GraphMask", 5)]
        [InlineData("MoveBack", "Brivenex.AC.Behaviour.AI.MoveBackAi", "OrientationType", OrientationType.Vertical)]
        [InlineData("Une", "Brivenex.AC.EnemyUneBehaviour", "WaitForRangeCombatTime", 7f)]
        [InlineData("Gardener", "Brivenex.AC.EnemyPlantBehaviour", "PlantTime", 7f)]
        [InlineData("Wormhole", "Assets.Scripts.Behaviour.AI.Enemy.EnemyRotationSelfAI", "Speed", 7f)]
        [InlineData("Bomber", "Brivenex.AC.EnemyBombingBehaviour", "ExplosionRange", 7f)]
        [InlineData("MechanicalMice", "Brivenex.AC.Behaviour.Enemy.EnemyMechanicalMiceBehaviour", "ExplosionAttack", 7f)]
        [InlineData("Patroller", "Brivenex.AC.Behaviour.AI.Enemy.EnemyTwoPointsAI", "MaxWidth", 7f)]
        [InlineData("TheSheWorm", "Brivenex.AC.Behaviour.Enemy.EnemyTheSheWormBehaviour", "XMaxLimit", 7f)]
        [InlineData("Ghost", "Brivenex.AC.EnemyTransparentCallUpBehaviour", "RandomRangeY", 7f)]
        public void AnEnemysSavedPropertyComesBackWithItsLevel(string prefab, string component, string property, object value)
        {
            Host.Reset();
            SceneManager.Instance.LoadFirstLevel();
            EngineHost.Run(0.1f);
            // Looked up by full name in the assembly that holds SceneManager. A misspelt name
            // gives a null type.
            var type = typeof(SceneManager).Assembly.GetType(component);
            var receiver = Spawn("Prefabs/Enemy/" + prefab, 3, 3).GetComponent(type);
            type.GetProperty(property).SetValue(receiver, value);
            EngineHost.Run(0.1f);

            // The component must be gone in the next level, so the later find can only return the
            // restored one.
            SceneManager.Instance.LoadNextLevel();
            EngineHost.Run(0.1f);
            Assert.Null(Object.FindObjectOfType(type));
            // Coming back and spawning SceneInitial brings the enemy back with its saved property.
            // The Run after each load lets the load settle.
            SceneManager.Instance.LoadPreviousLevel();
            EngineHost.Run(0.1f);
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.1f);

            Assert.Equal(value, type.GetProperty(property).GetValue(Object.FindObjectOfType(type)));
        }
    }
}
