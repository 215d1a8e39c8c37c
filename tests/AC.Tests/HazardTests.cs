using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Controller.BrimstoneFire;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Other;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Other.Scene;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class HazardTests
    {
        private static GameObject[] All(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();
        }

        private static string Track(GameObject go, int track)
        {
            return go.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(track).Animation.Name;
        }

        [Fact]
        public void ABombExplodesHurtingTheEnemyAndBreakingTheBarrel()
        {
            Host.Reset();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 2);
            var barrel = Spawn("Prefabs/Hazards/Barrel", -2);
            var bomb = QuickBomb();
            EngineHost.Run(0.5f);
            Assert.Equal("Alive", Track(bomb, 0));
            EngineHost.Run(0.7f);
            Assert.Equal("Death", Track(bomb, 1));
            EngineHost.Run(1f);

            Assert.False(bomb);
            Assert.Equal(12, Health(dummy));
            Assert.False(barrel);
            Assert.Single(All("StaticDestroy_Residue_Blood(Clone)"));
        }

        [Fact]
        public void AnExplosionThatDamagesSelfSparesEnemiesButNotThePlayer()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 1);
            Spawn("Prefabs/Hazards/Explosion").GetComponent<ExplosionBehaviour>().IsExplosionDamageSelf = true;
            EngineHost.Run(0.5f);

            Assert.Equal(20, Health(dummy));
            Assert.True(Health(player) < 6);
        }

        [Fact]
        public void TheTornadoFliesWhereTheRightStickAimsAndHurtsEnemies()
        {
            NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 4, 1.6f);
            EngineHost.SetAxis("Right-Horizontal", 1);
            var tornado = Spawn("Prefabs/AsyLoader/PropTornado");
            EngineHost.Step();
            EngineHost.SetAxis("Right-Horizontal", 0);
            EngineHost.Run(1f);

            Assert.InRange(tornado.transform.position.x, 4.5f, 5.5f);
            Assert.Equal(15, Health(dummy));
            EngineHost.Run(2.1f);
            Assert.False(tornado);
        }

        [Fact]
        public void HolyLightMagicBurnsTheOtherSideUntilItsDurationEnds()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 1);
            var magic = Spawn("Prefabs/AsyLoader/HolyLightMagic");
            EngineHost.Run(0.5f);

            Assert.Equal(0, Health(dummy));
            Assert.Equal(6, Health(player));
            EngineHost.Run(5.6f);
            Assert.False(magic);
        }

        [Fact]
        public void ALegacyBladeFliesItsWayAndHurtsWhatItCrosses()
        {
            Host.Reset();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 5);
            var blade = Spawn("Prefabs/Hazards/LegacyBullet");
            EngineHost.Run(1f);

            Assert.InRange(blade.transform.position.x, 9.5f, 10.5f);
            Assert.NotEqual(Quaternion.identity, blade.transform.Find("Blade").rotation);
            Assert.Equal(16, Health(dummy));
            EngineHost.Run(0.6f);
            Assert.False(blade);
        }

        [Fact]
        public void TheBrimstoneRingBurnsOnlyWhileItIsToldToPlay()
        {
            var player = NewRunWithPlayer();
            var ring = Spawn("Prefabs/Hazards/BrimstoneFire");
            ring.GetComponent<BrimstoneFireController>().IsPlayBirFire = false;
            EngineHost.Run(1f);
            Assert.Equal(8, All("FireBreath(Clone)").Count(f => f.transform.parent == ring.transform));
            Assert.Equal(6, Health(player));

            ring.GetComponent<BrimstoneFireController>().IsPlayBirFire = true;
            EngineHost.Run(0.1f);
            Assert.True(Health(player) < 6);
        }

        [Fact]
        public void RandomAttacksDropTheirPrefabAroundEveryFourSeconds()
        {
            Host.Reset();
            Spawn("Prefabs/Hazards/RandomNeedles");
            EngineHost.Run(1f);
            var first = All("Needle(Clone)").Length;
            Assert.InRange(first, 1, 2);
            EngineHost.Run(4f);
            Assert.True(All("Needle(Clone)").Length > first);
            Assert.All(All("Needle(Clone)"), n => Assert.InRange(n.transform.position.x, -20f, 20f));
        }

        [Fact]
        public void ASceneTurretFiresAtItsAngleEveryCooling()
        {
            Host.Reset();
            Spawn("Prefabs/Hazards/Turret", 0, 5);
            EngineHost.Run(0.3f);
            var bullet = All("Bullet(Clone)").Single();
            Assert.Equal("EnemyBullet", bullet.tag);
            Assert.True(bullet.transform.position.x > 0);
            Assert.Equal(5, bullet.transform.position.y, 3);
            EngineHost.Run(1f);
            Assert.Equal(2, All("Bullet(Clone)").Length);
        }
        [Fact]
        public void CloseHurtVolumesHurtTheOtherSideOncePerTick()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 5);
            Spawn("Prefabs/Hazards/Trap");
            Spawn("Prefabs/Hazards/YuPipa", 5);
            var sword = Spawn("Prefabs/Hazards/Sword", 5);
            Spawn("Prefabs/Hazards/Shengguang", 5);
            EngineHost.Run(1f);

            Assert.Equal(5, Health(player));
            Assert.Equal(8, Health(dummy));
            Assert.Equal("Attack", Track(sword, 0));
        }

        [Fact]
        public void ClipHurtsOnEnterAndLionZhuaHurtsEitherSide()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 5);
            Spawn("Prefabs/Hazards/Clip", 5);
            Spawn("Prefabs/Hazards/Clip");
            Spawn("Prefabs/Hazards/LionZhua");
            EngineHost.Run(1f);

            Assert.Equal(18, Health(dummy));
            Assert.Equal(4, Health(player));
        }

        [Fact]
        public void APoisonPoolSparesAPlayerImmuneToPoison()
        {
            var player = NewRunWithPlayer();
            player.GetComponent<StatusBehaviour>().AddImmuneStatus(Common.StatusType.Poison);
            Spawn("Prefabs/Hazards/Poison");
            EngineHost.Run(1f);
            Assert.Equal(6, Health(player));
        }

        [Fact]
        public void TheClawAndTheSpikesHurtThePlayerOnEnter()
        {
            var player = NewRunWithPlayer();
            Spawn("Prefabs/Hazards/Claw");
            EngineHost.Run(0.5f);
            Assert.Equal(3, Health(player));

            var needle = Spawn("Prefabs/Hazards/Needle", 5);
            EngineHost.Run(0.2f);
            Assert.Equal("Thorn_Up", Track(needle, 0));
            Assert.Single(All("AudioSound:Neddle_Up"));
            EngineHost.Run(1.5f);
            Assert.Equal("Thorn_Down", Track(needle, 0));
            needle.GetComponent<NeedleDamageBehaviour>().NeverDamage = true;
            needle.transform.position = player.transform.position;
            EngineHost.Run(0.2f);
            Assert.Equal(3, Health(player));
        }

        [Fact]
        public void AHomingMissileBurstsOnThePlayerOrReleasesItself()
        {
            var player = NewRunWithPlayer();
            var hit = Spawn("Prefabs/Hazards/HomingMissile");
            var miss = Spawn("Prefabs/Hazards/HomingMissile", 10);
            EngineHost.Run(0.2f);
            Assert.Equal(5, Health(player));
            Assert.False(hit);
            Assert.Single(All("MissileBoom(Clone)"));
            EngineHost.Run(2.2f);
            Assert.False(miss);
        }

        [Fact]
        public void ParticleFireHurtsThePlayerEveryTickAndThePlayersFireHurtsEnemies()
        {
            var player = NewRunWithPlayer();
            var dummy = Spawn("Prefabs/Hazards/Dummy", 5);
            Spawn("Prefabs/Hazards/PlayerFire", 5);
            var bullet = Spawn("Prefabs/Hazards/BombBullet", 10);
            Spawn("Prefabs/Hazards/FireBreath");
            EngineHost.Run(0.7f);

            Assert.Equal(3, Health(player));
            Assert.True(Health(dummy) < 10);
            Assert.False(bullet.GetComponent<BulletController>().CanDamage);
        }
        [Fact]
        public void AnEnemysHurtBoxAndShadowDieWithItAndLeaveBlood()
        {
            Host.Reset();
            var ghoul = Spawn("Prefabs/Hazards/Ghoul");
            EngineHost.Run(0.1f);
            Spawn("Prefabs/Hazards/Explosion");
            EngineHost.Run(0.3f);
            Assert.Empty(All("GhoulHurt"));
            Assert.Single(All("GhoulShadow"));
            EngineHost.Run(0.5f);

            Assert.Empty(All("GhoulShadow"));
            var blood = All("New_Residue_Blood(Clone)").Single().GetComponent<ParticleSystem>();
            Assert.Equal(4, blood.startSize);
            EngineHost.Run(0.5f);
            Assert.False(ghoul);
        }

        [Fact]
        public void SmallVisualsFadeSortAndExpire()
        {
            Host.Reset();
            var light = Spawn("Prefabs/Hazards/HolyLight");
            var spark = Spawn("Prefabs/Hazards/Spark");
            var floor = Spawn("Prefabs/Hazards/Floor");
            var high = Spawn("Prefabs/Hazards/Pillar", 0, 5);
            var low = Spawn("Prefabs/Hazards/Pillar", 0, 3);
            var shadow = Spawn("Prefabs/Hazards/Faller", 0, 20).transform.Find("FakeShadow");
            EngineHost.Run(1f);

            Assert.InRange(light.GetComponentInChildren<Light>().intensity, 1.9f, 2.1f);
            Assert.False(spark);
            Assert.Equal("Ground", floor.GetComponent<MeshRenderer>().sortingLayerName);
            var lamp = floor.transform.Find("Lamp").GetComponent<MeshRenderer>();
            Assert.Equal("OverLay", lamp.sortingLayerName);
            Assert.Equal(5, lamp.sortingOrder);
            Assert.True(low.GetComponent<SpriteRenderer>().sortingOrder > high.GetComponent<SpriteRenderer>().sortingOrder);
            Assert.Equal(new Vector3(0.5f, 0.25f, 0.25f), shadow.localScale);
            Assert.Equal(0.5f, shadow.GetComponent<SpriteRenderer>().color.a);
            EngineHost.Run(1.1f);
            Assert.False(light);
        }

        [Fact]
        public void SortingWithoutAMeshRendererWarnsAndRemovesItself()
        {
            Host.Reset();
            var go = new GameObject("Bare");
            go.AddComponent<MeshRenderSortingBehaviour>();
            EngineHost.Step();
            Assert.Null(go.GetComponent<MeshRenderSortingBehaviour>());
        }

        [Fact]
        public void AWarningAreaTellsWhenThePlayerEntersAndLeaves()
        {
            var player = NewRunWithPlayer();
            var area = Spawn("Prefabs/Hazards/WarningArea", 5).GetComponent<WarningAreaBehaviour>();
            var log = "";
            area.OnPlayerEntered += (s, e) => log += "in ";
            area.OnPlayerExited += (s, e) => log += "out";
            EngineHost.Run(0.1f);
            Assert.Equal(new Vector3(1.5f, 0, 0.5f), area.GetComponent<Pathfinding.GraphUpdateScene>().points[0]);
            player.transform.position = new Vector3(5, 0, 0);
            EngineHost.Run(0.1f);
            player.transform.position = Vector3.zero;
            EngineHost.Run(0.1f);
            // the player's body and its child collider are both tagged Player
            Assert.Equal("in in outout", log);
        }

        [Fact]
        public void ShootingADecorationIsCountedAndSounds()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/Hazards/Crocodile", 0, 5);
            var output = new StringWriter();
            var stdout = Console.Out;
            Console.SetOut(output);
            try
            {
                EngineHost.SetAxis("Right-Vertical", 1);
                EngineHost.Run(0.5f);
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Contains("custom event DecorationHit", output.ToString());
        }
    }
}
