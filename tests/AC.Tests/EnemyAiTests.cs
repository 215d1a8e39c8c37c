/*
 * Covers enemy behaviours by placing prefabs around a player and advancing EngineHost time.
 * Positions and health are then checked against windows chosen so that each behaviour is either
 * before or after its next phase. Enemies are finished with Kill, a 1000-point hurt, so
 * death-triggered behaviour such as splitting, exploding, respawning summons and closing the
 * wormhole can be checked. Counts are read back by prefab name through All, so objects created
 * during the run are included.
 */
using System.Linq;
using Brivenex.AC.Behaviour.AI;
using Brivenex.AC.Behaviour.Other;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Data;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class EnemyAiTests
    {
        private static void Kill(GameObject go)
        {
            DamageData.ApplyDamage(go, null, 1000, new DamageTypeHurt());
        }

        [Fact]
        public void AChaserWalksToThePlayerAndARusherFollowsItsWaypoints()
        {
            NewRunWithPlayer(-6);
            var walker = Spawn("Prefabs/Enemy/Walker", 6);
            Spawn("Prefabs/Enemy/RushPointA", 4);
            Spawn("Prefabs/Enemy/RushPointB", 4, 4);
            var rusher = Spawn("Prefabs/Enemy/Rusher");
            EngineHost.Run(0.9f);
            // At 0.9 seconds the walker has not left x = 6. By 3.9 seconds it is past x = 0,
            // heading toward the player at x = -6.
            Assert.Equal(6, walker.transform.position.x);

            EngineHost.Run(1);
            // The rusher reaches waypoint A at (4, 0) by 1.9 seconds and waypoint B at (4, 4) by
            // 3.9 seconds.
            Near(4, 0, rusher);
            EngineHost.Run(2);
            Near(4, 4, rusher);
            Assert.True(walker.transform.position.x < 0);
        }

        [Fact]
        public void TheTrackerFollowsThePlayerInSightThenGoesBack()
        {
            var player = NewRunWithPlayer(-3);
            var tracker = Spawn("Prefabs/Enemy/Tracker", 5);
            EngineHost.Run(1);
            // The tracker stays at x = 5 while the player is at -3. Only after the player walks
            // right for 0.5 seconds does it close in, to below x = 2.
            Assert.Equal(5, tracker.transform.position.x);

            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(0.5f);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(1.5f);
            Assert.True(tracker.transform.position.x < 2);

            // Walking up for four seconds takes the player out of the tracker's sight. Eight
            // seconds later the tracker waits at (1, 0), and after three more seconds it is back
            // at (5, 0).
            EngineHost.SetAxis("Vertical", 1);
            EngineHost.Run(4);
            EngineHost.SetAxis("Vertical", 0);
            EngineHost.Run(8);
            Near(1, 0, tracker);
            EngineHost.Run(3);
            Near(5, 0, tracker);
        }

        [Fact]
        public void SimpleAisTrackPatrolWanderAndTurn()
        {
            NewRunWithPlayer();
            var tracker = Spawn("Prefabs/Enemy/SimpleTracker", 5);
            var patroller = Spawn("Prefabs/Enemy/Patroller", 0, 5);
            var wanderer = Spawn("Prefabs/Enemy/Wanderer", 10, 10);
            var walker = Spawn("Prefabs/Enemy/RandomWalker", -10, -10);
            var toward = Spawn("Prefabs/Enemy/Toward", 0, -5);
            var xs = new System.Collections.Generic.List<float>();
            // The patroller's x is sampled every 0.5 seconds for six seconds, because a single end
            // position cannot show that it swept past both -2 and 2.
            for (var i = 0; i < 12; i++)
            {
                EngineHost.Run(0.5f);
                xs.Add(patroller.transform.position.x);
            }

            Near(0, 0, tracker);
            // The patroller must settle at y = 2 from its start at y = 5, within three decimal
            // places.
            Assert.Equal(2, patroller.transform.position.y, 3);
            Assert.True(xs.Min() < -2 && xs.Max() > 2);
            Assert.True(Vector3.Distance(wanderer.transform.position, new Vector3(10, 10, 0)) > 5);
            Assert.True(Vector3.Distance(walker.transform.position, new Vector3(-10, -10, 0)) > 5);
            // Toward must end rotated 180 degrees about z and report Up as its direction.
            Assert.Equal(180, toward.transform.eulerAngles.z, 0);
            Assert.Equal(DirectionType.Up, toward.GetComponent<CharBasicController>().CurrentDir);
        }

        [Fact]
        public void TheSniperAppearsWithAClearShotAndFires()
        {
            var player = NewRunWithPlayer();
            Spawn("Prefabs/AstarPath");
            // The wall is 1 wide and 40 tall at x = -1.5, which splits the area. The sniper must
            // appear on the player's side of it, at x above -1, and more than 3 units away.
            var wall = new GameObject("Wall").AddComponent<BoxCollider>();
            wall.size = new Vector3(1, 40, 1);
            wall.transform.position = new Vector3(-1.5f, 0, 0);
            var sniper = Spawn("Prefabs/Enemy/Sniper", 5, 5);
            EngineHost.Run(0.5f);

            Assert.True(sniper.transform.position.x > -1);
            Assert.True(Vector3.Distance(sniper.transform.position, player.transform.position) > 3);
            // While exposed, the sniper's collider is on. Once it has fired and hurt the player
            // below 6, the collider is off again.
            Assert.True(sniper.GetComponent<Collider>().enabled);
            EngineHost.Run(0.5f);
            Assert.True(player.GetComponent<DamageBehaviour>().CurrentHealth < 6);
            Assert.False(sniper.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void TheMammonSwordWarnsLungesPastThePlayerAndComesBack()
        {
            NewRunWithPlayer();
            var sword = Spawn("Prefabs/Enemy/MammonSword", 6);
            var damage = sword.GetComponent<DamageBehaviour>();
            // For 7.5 seconds the sword only warns and stays at x = 6. By 8.7 seconds it is
            // undamageable and past the player to x below 0. By 10.7 seconds it is back near 6 and
            // can be damaged again.
            EngineHost.Run(7.5f);
            Assert.Equal(6, sword.transform.position.x);

            EngineHost.Run(1.2f);
            Assert.False(damage.CanDamage);
            Assert.True(sword.transform.position.x < 0);
            EngineHost.Run(2);
            Near(6, 0, sword);
            Assert.True(damage.CanDamage);
        }

        [Fact]
        public void MoveBackGoesToATargetShowingItsShadowAndReturns()
        {
            NewRunWithPlayer(-5);
            var go = Spawn("Prefabs/Enemy/MoveBack", 0, 4);
            var ai = go.GetComponent<MoveBackAi>();
            // FakeShadow is assigned from the child before GoToPosition, because the test reads
            // the shadow's active state immediately after the call.
            ai.FakeShadow = go.GetComponentInChildren<FakeShadowBehaviour>();
            var done = 0;
            ai.OnMoveCompleted += (s, e) => done++;
            EngineHost.Run(0.1f);

            ai.GoToPosition(new Vector3(0, -2, 0));
            Assert.True(ai.FakeShadow.gameObject.activeSelf);
            EngineHost.Run(0.8f);
            Near(0, -2, go);
            EngineHost.Run(1.5f);
            Near(0, 4, go);
            // The move out to (0, -2) and back to (0, 4) counts as one completed move. The
            // completion event fires once and the shadow is hidden again.
            Assert.Equal(1, done);
            Assert.False(ai.FakeShadow.gameObject.activeSelf);
        }

        [Fact]
        public void AFollowerKeepsNearThePlayerAndTheMirrorMirrorsIt()
        {
            var player = NewRunWithPlayer();
            var follower = Spawn("Prefabs/Enemy/Follower", -12);
            var mirror = Spawn("Prefabs/Enemy/PlayerMirror");
            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.SetAxis("Vertical", 1);
            EngineHost.Run(1);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.SetAxis("Vertical", 0);
            EngineHost.Run(2);

            var at = player.transform.position;
            // The mirror must sit at the player's position reflected in y, within 0.01. Its
            // configured move speed must be 6.
            Near(at.x, -at.y, mirror, 0.01f);
            Assert.Equal(6, mirror.GetComponent<Behaviour.Config.MoveConfig>().Data.MoveSpeed);
            // The follower must sit 8 units from the player, checked at precision 0, which means
            // the distance rounds to 8.
            Assert.Equal(8, Vector3.Distance(follower.transform.position, at), 0);
        }

        [Fact]
        public void SummonersCallUpToTheirLimit()
        {
            NewRunWithPlayer();
            var summoner = Spawn("Prefabs/Enemy/Summoner", 5);
            var bishop = Spawn("Prefabs/Enemy/Bishop", 0, 6);
            Spawn("Prefabs/AstarPath");
            Spawn("Prefabs/Enemy/Ghost", -5, 6);
            EngineHost.Run(5);
            var summoned = All("Minion").Where(m => Vector3.Distance(m.transform.position, summoner.transform.position) < 2).ToArray();
            // After five seconds the summoner has two minions within 2 units of it, and four exist
            // in total.
            Assert.Equal(2, summoned.Length);
            Assert.Equal(4, All("Minion").Length);

            EngineHost.Run(1.5f);
            Assert.Single(All("Minion"), m => m.transform.position == new Vector3(5, 3, 0));
            // After one of the summoner's minions is killed, 30 seconds later the summoner is back
            // to two. There are also two minions standing at (0, 4).
            Kill(summoned[0]);
            EngineHost.Run(30);
            Assert.Equal(2, All("Minion").Count(m => Vector3.Distance(m.transform.position, summoner.transform.position) < 2));
            Assert.Equal(2, All("Minion").Count(m => m.transform.position == new Vector3(0, 4, 0)));

            Kill(bishop);
            EngineHost.Run(1.5f);
            // Killing the bishop removes its minions at (0, 4) within 1.5 seconds.
            Assert.DoesNotContain(All("Minion"), m => m.transform.position == new Vector3(0, 4, 0));
        }

        [Fact]
        public void TheWormholeRespacesItsBeesAndClosesWhenEmpty()
        {
            Host.Reset();
            var hole = Spawn("Prefabs/Enemy/Wormhole");
            EngineHost.Run(2);
            var bees = hole.GetComponentsInChildren<KillerBeeController>();
            Assert.Equal(4, bees.Length);

            Kill(bees[2].gameObject);
            EngineHost.Run(2);
            // With one bee gone, the remaining three are respaced on a circle of radius 2. For
            // example, at 120 degrees the position is (2·cos 120°, 2·sin 120°) = (-1, 1.732), and
            // at 240 degrees it is (-1, -1.732).
            Near(-1, 1.732f, bees[1].gameObject, 0.01f);
            Near(-1, -1.732f, bees[3].gameObject, 0.01f);
            // This loop also kills bees[2], which is already dead. The wormhole must then be gone
            // 2.5 seconds after the last bee.
            foreach (var bee in bees)
            {
                Kill(bee.gameObject);
            }
            EngineHost.Run(2.5f);
            Assert.False(hole);
        }

        [Fact]
        public void TheGardenerPlantsBesideItselfWhereItStops()
        {
            NewRunWithPlayer(0, -4);
            Spawn("Prefabs/Enemy/Gardener", 0, 3);
            EngineHost.Run(2.2f);
            // Exactly one fracture effect appears at 2.2 seconds, marking where the gardener
            // stops.
            Assert.Single(All("Ground_Fracturing"));
            EngineHost.Run(2.8f);

            var plants = All("Minion").Select(m => m.transform.position.x).OrderBy(x => x).ToArray();
            // Plant positions are rounded to two decimals, so float drift does not break the
            // comparison. The two plants must sit symmetrically at x = ±4.24.
            Assert.Equal(new[] { -4.24f, 4.24f }, plants.Select(x => (float)System.Math.Round(x, 2)));
        }

        [Fact]
        public void DeadEnemiesSplitOrExplode()
        {
            NewRunWithPlayer(-8);
            var slime = Spawn("Prefabs/Enemy/Slime");
            var bomber = Spawn("Prefabs/Enemy/Bomber", 0, 6);
            var minion = Spawn("Prefabs/Enemy/Minion", 0, 8);
            var spider = Spawn("Prefabs/AsyLoader/FriendlySpider", 6);
            EngineHost.Run(0.1f);
            // A friendly spider placed directly still counts toward the player's spider number.
            Assert.Equal(1, Object.FindObjectOfType<PlayerController>().SpiderCurrentNum);

            Kill(slime);
            Kill(bomber);
            Kill(spider);
            EngineHost.Run(1.2f);
            // The minion at (0, 8) is gone, caught by the bomber's death 2 units below it. The
            // slime's death leaves two minions at x = -2 and 2. The spider's death leaves two
            // spiders, and the player's count goes to 2.
            Assert.False(minion);

            Assert.Equal(new[] { -2f, 2f }, All("Minion").Select(m => m.transform.position.x).OrderBy(x => x));
            Assert.Equal(2, All("FriendlySpider").Length);
            Assert.Equal(2, Object.FindObjectOfType<PlayerController>().SpiderCurrentNum);
        }
    
        [Fact]
        public void TheUneWakesWhenThePlayerComesCloseAndFires()
        {
            var player = NewRunWithPlayer(-6);
            var une = Spawn("Prefabs/Enemy/Une");
            EngineHost.Run(1);
            // Asleep, the Une has 3 health. Once the player walks within range, it has 10 health,
            // its proximity child is removed, and it hurts the player within 2.5 seconds.
            Assert.Equal(3, une.GetComponent<DamageBehaviour>().CurrentHealth);

            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(0.4f);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(0.1f);
            Assert.Equal(10, une.GetComponent<DamageBehaviour>().CurrentHealth);
            Assert.Null(une.GetComponentInChildren<EnemyClosePlayerAreaBehaviour>());
            EngineHost.Run(2.5f);
            Assert.True(player.GetComponent<DamageBehaviour>().CurrentHealth < 6);
        }
    }
}
