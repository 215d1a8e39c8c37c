/*
 * Runs the later bosses through the test host's engine and checks their stage changes as time
 * passes and damage lands. These include body swaps and merges, needle and fire patterns, summons,
 * a wander state read by reflection, a level change on death, and bursts aimed where the player
 * stood. Within each test the waits add up, so every check depends on the clock the earlier waits
 * left. Deaths are checked as substrings of the output captured by Printed, together with Unity's
 * false-when-destroyed conversion of the boss object.
 */
using System;
using System.Linq;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class Boss2Tests
    {
        [Fact]
        public void DeathSwapsItsBodiesMergesThemNearDeathAndUnlocksItsProp()
        {
            NewRunWithPlayer(0, -6);
            var death = Spawn("Prefabs/Boss/Death");
            var portal = Spawn("Prefabs/BossPortal", 0, -3);
            var real = death.transform.Find("Real_Body").gameObject;
            EngineHost.Run(0.2f);
            var before = real.transform.position.x;
            // After 0.2 seconds the real body stands at one of three columns. Contains compares
            // floats exactly, so x must be exactly -10, 0 or 10.
            Assert.Contains(before, new[] { -10f, 0, 10 });

            // By 8.2 seconds a swap is under way: the collider is off and x has changed. After 1.5
            // seconds more the collider must be on again.
            EngineHost.Run(8);
            Assert.False(real.GetComponent<BoxCollider>().enabled);
            Assert.NotEqual(before, real.transform.position.x);
            EngineHost.Run(1.5f);
            Assert.True(real.GetComponent<BoxCollider>().enabled);

            // 33 damage brings the merge. Within 1.2 seconds the body is at the origin, the
            // phantom is hidden, and a component whose type name is FractureDamageBehaviour is
            // attached; it is matched by name only.
            Hurt(real, 33);
            EngineHost.Run(1.2f);
            Assert.Equal(Vector3.zero, real.transform.position);
            Assert.False(death.transform.Find("Phantom").gameObject.activeSelf);
            Assert.Contains(real.GetComponents<Component>(), c => c.GetType().Name == "FractureDamageBehaviour");

            var log = Printed(() =>
            {
                Hurt(real, 10);
                EngineHost.Run(1.5f);
            });
            Assert.Contains("play Death_Death", log);
            Assert.Contains("achievement BC_ACH_D_118", log);
            Assert.False(death);
            Assert.True(portal.activeSelf);
        }

        [Fact]
        public void TheBishopThrowsNeedlesAtThePlayerBurnsCallsUpAndRewardsItsDefeat()
        {
            NewRunWithPlayer(-4, 2.5f);
            var bishop = Spawn("Prefabs/Boss/Bishop", 0, 3);
            EngineHost.Run(7.1f);
            var needles = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "Needle(Clone)").ToArray();
            // Expects five needles on the player's row, y = 2.5, spaced 1.5 apart from x = 0 to
            // -6, which passes the player at x = -4. The x values are sorted, so spawn order does
            // not matter, and they are compared exactly.
            Assert.Equal(new[] { -6f, -4.5f, -3, -1.5f, 0 }, needles.Select(n => n.transform.position.x).OrderBy(x => x));
            Assert.All(needles, n => Assert.Equal(2.5f, n.transform.position.y));

            EngineHost.Run(0.5f);
            // Looked up as a named child of the bishop. It must be active at 7.6 seconds and off
            // 0.6 seconds later, by which time a minion stands at (0, 1, 0).
            var fire = bishop.transform.Find("FireBreath(Clone)").gameObject;
            Assert.True(fire.activeSelf);
            EngineHost.Run(0.6f);
            Assert.False(fire.activeSelf);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "Minion(Clone)" && g.transform.position == new Vector3(0, 1, 0));

            var log = Printed(() =>
            {
                Hurt(bishop, 30);
                EngineHost.Run(1.2f);
            });
            Assert.Contains("achievement BC_ACH_B_119", log);
            Assert.False(bishop);
        }

        [Fact]
        public void DeathsRealBodyChangesPlaceAtEverySwap()
        {
            NewRunWithPlayer(0, -6);
            var real = Spawn("Prefabs/Boss/Death").transform.Find("Real_Body");
            EngineHost.Run(0.2f);
            // Runs twelve windows of 8.5 seconds, about 102 seconds in all. Each window must end
            // with x different from where it began, so a swap that lands back on the same column
            // fails.
            for (var swap = 0; swap < 12; swap++)
            {
                var before = real.position.x;
                EngineHost.Run(8.5f);
                Assert.NotEqual(before, real.position.x);
            }
        }

        [Fact]
        public void TheCuratorCallsUpWithYellowEyesDashesThriceWithRedOnesAndAlternatesNearDeath()
        {
            NewRunWithPlayer(0, -5);
            var curator = Spawn("Prefabs/Boss/Curator", 0, 3);
            Func<GameObject[]> summoned = () => UnityEngine.Object.FindObjectsOfType<GameObject>()
                .Where(g => g.name == "SpellBook(Clone)" || g.name == "MagicTome(Clone)").ToArray();
            EngineHost.Run(6);
            Assert.Equal(new Vector3(-5, 3, 0), Assert.Single(summoned()).transform.position);

            EngineHost.Run(8);
            // At 14 seconds the curator stands on the player's spot. After 50 damage and 11
            // seconds there is again exactly one summon, and 6 seconds later a MagicTome sits
            // between x = -4.5 and -2.9. Single throws if there are two tomes.
            Assert.Equal(new Vector3(0, -5, 0), curator.transform.position);
            Hurt(curator, 50);
            EngineHost.Run(11);
            Assert.Single(summoned());
            EngineHost.Run(6);
            var tome = summoned().Single(g => g.name == "MagicTome(Clone)");
            Assert.InRange(tome.transform.position.x, -4.5f, -2.9f);

            var log = Printed(() =>
            {
                Hurt(curator, 10);
                EngineHost.Run(1.2f);
            });
            Assert.Contains("achievement BC_ACH_C_117", log);
            Assert.False(curator);
        }

        [Fact]
        public void FatherRednaxelaWandersAgainOnceHomeAfterThePlayerRunsAway()
        {
            NewRunWithPlayer(0, 2);
            Spawn("Prefabs/AstarPath");
            var boss = Spawn("Prefabs/Boss/Father_Rednaxela", 0, 3);
            var home = HomeOnceThePlayerRunsAway(boss, "FatherRednaxelaFreeAI");
            EngineHost.Run(4);
            Assert.True(Vector3.Distance(home, boss.transform.position) > 1);
        }

        [Fact]
        public void FatherRednaxelaWandersFiresItsSpiralAtThePlayerAndItsDeathLeadsToFatherBabel()
        {
            NewRunWithPlayer(9, 3);
            Spawn("Prefabs/AstarPath");
            var boss = Spawn("Prefabs/Boss/Father_Rednaxela", 0, 3);
            // The AI is found by type name, and its field State is read by reflection and compared
            // as text. Renaming the type, the field or the Wander value therefore breaks the test
            // without a compile error.
            var ai = boss.GetComponents<MonoBehaviour>().Single(c => c.GetType().Name == "FatherRednaxelaFreeAI");
            EngineHost.Run(2.5f);
            Assert.Equal("Wander", ai.GetType().GetField("State").GetValue(ai).ToString());
            EngineHost.Run(1.2f);
            var bullets = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.tag == "BossBullet").ToArray();
            Assert.NotEmpty(bullets);
            // Each boss bullet's z rotation must have a sine above 0.5, meaning an angle strictly
            // between 30 and 150 degrees modulo 360. An angle of 90 gives 1 and passes; 30 gives
            // exactly 0.5 and fails.
            Assert.All(bullets, b => Assert.True(Mathf.Sin(b.transform.eulerAngles.z * Mathf.Deg2Rad) > 0.5f));

            Hurt(boss, 20);
            EngineHost.Run(1);
            Assert.True(GameInfo.Instance.bDefeatRednaxela);
            Assert.Equal("Father_Babel", Application.loadedLevelName);
        }

        [Fact]
        public void FatherBabelWearsSixEyesBreathesBrimstoneNearDeathAndCallsUpEveryNinetySeconds()
        {
            NewRunWithPlayer(0, -6);
            var boss = Spawn("Prefabs/Boss/Father_Babel", 0, 3);
            var spine = boss.transform.Find("Spine").GetComponent<SkeletonAnimation>();
            EngineHost.Run(0.2f);
            Assert.Equal(6, spine.GetComponentsInChildren<Behaviour.Boss.Father_Babel.FatherBabelEyeBehaviour>().Length);

            Hurt(boss, 33);
            var combat = boss.GetComponent<Controller.Boss.Father_BabelController>().ServiceLocator.GetInstance<Interface.IRangeCombatService>();
            // Steps one frame at a time, at most 900 frames, until the spine plays Attack. While
            // it does, the range combat service from the controller's ServiceLocator must report
            // CanRun as false.
            for (var i = 0; i < 900 && spine.AnimationName != "Attack"; i++)
            {
                EngineHost.Step();
            }
            Assert.Equal("Attack", spine.AnimationName);
            Assert.False(combat.CanRun);

            // Runs for whatever time remains until Time.time reads about 94.6, so the wait does
            // not depend on how many frames the Attack loop took. For example, at Time.time 12 it
            // runs 82.6 seconds. After that, 1 to 5 objects named Enemy_ must exist.
            EngineHost.Run(94 - Time.time + 0.6f);
            var called = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name.StartsWith("Enemy_")).ToArray();
            Assert.InRange(called.Length, 1, 5);

            var log = Printed(() =>
            {
                Hurt(boss, 10);
                EngineHost.Run(1.2f);
            });
            Assert.Contains("achievement BC_ACH_B_127", log);
            // After the kill, a FireBreath clone with no parent must be left in the scene.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "FireBreath(Clone)" && g.transform.parent == null);
        }

        [Fact]
        public void TheProphetsFireBurstsLandWhereThePlayerStoodTwoSecondsBefore()
        {
            NewRunWithPlayer(-5, 0);
            var body = Spawn("Prefabs/Boss/Prophet").transform.Find("Real_Body").gameObject;
            EngineHost.Run(8);
            Hurt(body, 15);
            EngineHost.Run(2.5f);
            // The snapshot lets only bursts created during the walk be checked. Each must sit at
            // the starting spot (-5, 0) with z -1, not where the player walked to.
            var before = UnityEngine.Object.FindObjectsOfType<GameObject>().ToList();
            Walk("Horizontal", 1, 1);
            var bursts = UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == "FireMagicLate(Clone)" && !before.Contains(g)).ToArray();
            Assert.NotEmpty(bursts);
            Assert.All(bursts, b => Assert.Equal(new Vector3(-5, 0, -1), b.transform.position));
        }

        [Fact]
        public void TheProphetChangesStageAsItsHealthFallsAndItsDeathUnlocksRed()
        {
            var player = NewRunWithPlayer(-5, 0);
            var prophet = Spawn("Prefabs/Boss/Prophet");
            var portal = Spawn("Prefabs/ProphetPortal", 0, -4);
            var body = prophet.transform.Find("Real_Body").gameObject;
            Func<string, GameObject[]> all = name => UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == name + "(Clone)").ToArray();
            Func<GameObject> magic = () => UnityEngine.Object.FindObjectsOfType<GameObject>().SingleOrDefault(g => g.name.Contains("Magic"));
            // Steps up to 600 frames until an object whose name contains Magic exists.
            // SingleOrDefault throws if two such objects exist, so at most one may exist at each
            // call. It must appear between 7 and 9.2 seconds, one unit below the player.
            for (var i = 0; i < 600 && magic() == null; i++)
            {
                EngineHost.Step();
            }
            Assert.InRange(Time.time, 7, 9.2f);
            Assert.Equal(new Vector3(-5, -1, 0), magic().transform.position);

            // 15 damage starts the following stage. The body gains EnemyFollowCharBehaviour, a
            // FireMagicLate lands on the player's spot, the body keeps about 8 units from the
            // player, and bats appear.
            Hurt(body, 15);
            EngineHost.Run(2.5f);
            Assert.NotNull(body.GetComponent<Assets.Scripts.Behaviour.Enemy.EnemyFollowCharBehaviour>());
            Assert.Contains(all("FireMagicLate"), g => g.transform.position == new Vector3(-5, 0, -1));
            Assert.InRange(Vector3.Distance(body.transform.position, player.transform.position), 7.8f, 8.2f);
            Assert.NotEmpty(all("Bats"));

            Hurt(body, 10);
            EngineHost.Run(1);
            var mirror = all("Mirror").Single();
            // 10 more damage spawns one mirror at the negated body position, a reflection through
            // the origin: a body at (3, 2, 0) puts the mirror at (-3, -2, 0). Each of the two
            // carries one brimstone fire.
            Assert.Equal(-body.transform.position, mirror.transform.position);
            Assert.Single(body.GetComponentsInChildren<Assets.Scripts.Controller.BrimstoneFire.BrimstoneFireController>());
            Assert.Single(mirror.GetComponentsInChildren<Assets.Scripts.Controller.BrimstoneFire.BrimstoneFireController>());

            Hurt(body, 12);
            EngineHost.Run(0.2f);
            Assert.False(mirror.activeSelf);
            Assert.Equal(Vector3.zero, body.transform.position);

            var log = Printed(() =>
            {
                // This last 13 brings the total damage to 50 and kills the prophet.
                Hurt(body, 13);
                EngineHost.Run(1.2f);
            });
            Assert.Contains("play Prophet_Death", log);
            Assert.Contains("achievement BC_ACH_P_120", log);
            Assert.True(GameInfo.Instance.bDefeatProphet);
            Assert.False(prophet);
            Assert.True(portal.activeSelf);
        }
    }
}
