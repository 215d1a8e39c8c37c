/*
 * Runs a further set of bosses through the test host's engine, checking health, positions, summon
 * counts and animations at set moments, and what each death prints and unlocks. Waits add up
 * within each test, so each check depends on the clock the earlier waits left.
 */
using System.Linq;
using Brivenex.AC.Behaviour.Boss.Sea;
using Brivenex.AC.Manager;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class Boss3Tests
    {
        private static float Health(GameObject go)
        {
            return go.GetComponent<EnemyDamageBehaviour>().CurrentHealth;
        }

        private static void Near(float x, float y, GameObject go, float within = 0.1f)
        {
            // Compares x and y against the object's full position with z taken as 0, so a nonzero
            // z adds to the distance. The failure message names the object and its position.
            Assert.True(Vector3.Distance(new Vector3(x, y, 0), go.transform.position) < within, go.name + " at " + go.transform.position);
        }

        // Kills the boss and checks what its death prints and unlocks.
        private static void KillForRewards(GameObject boss, string achievement, params string[] props)
        {
            var printed = Printed(() =>
            {
                Hurt(boss, 1000);
                EngineHost.Run(1.2f);
            });
            Assert.False(boss);
            Assert.Contains("unlock achievement BC_ACH_" + achievement, printed);
            // No defeated-sin-boss entry is checked here, so the Asmodeus test reads that entry
            // itself.
            Assert.All(props, p => Assert.False(new PropsLockManager().IsProplocked(p)));
        }

        [Fact]
        public void BlacksSwordsFallInWavesAndOnlyASwordOnTheBossOpensItToDamage()
        {
            var player = NewRunWithPlayer(0, -1.2f, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Black");
            EngineHost.Run(1);
            Hurt(boss, 5);
            // Health stays at 20 after 5 damage: until a sword lands on it, the boss takes no
            // damage.
            Assert.Equal(20, Health(boss));

            EngineHost.Run(4.2f);
            var sword = All("Blueness").Single();
            // The first sword falls on the player's spot. Health then drops only as swords land:
            // 20, then 12, then 4 after the wave of three. Damage in between is ignored.
            Near(0, -1.2f, sword);
            Assert.Equal(12, Health(boss));
            Assert.Equal("Hit", Anim(boss));
            EngineHost.Run(0.6f);
            Assert.Equal(5, player.GetComponent<PlayerDamageBehaviour>().CurrentHealth);
            EngineHost.Run(1);
            Hurt(boss, 5);
            Assert.Equal(12, Health(boss));

            EngineHost.Run(4);
            Assert.Equal(3, All("Blueness").Length);
            Assert.Equal(4, Health(boss));
            KillForRewards(boss, "B_121", "1186");
        }

        [Fact]
        public void RedMarksThePlayerDropsBombsEveryTenSecondsAndPlaysSkillEachTurn()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Red", 0, 6);
            EngineHost.Run(0.1f);
            var area = All("PlayerArea").Single();
            Assert.Equal(player.transform, area.transform.parent);
            Assert.Equal("Player", area.tag);

            EngineHost.Run(10.2f);
            Assert.Equal("Skill", Anim(boss));
            var bombs = All("Bomb");
            // Each bomb's distance from the origin is the magnitude of its full position, z
            // included.
            Assert.InRange(bombs.Length, 2, 4);
            Assert.All(bombs, b => Assert.InRange(b.transform.position.magnitude, 2, 3));
            KillForRewards(boss, "R_122", "1188");
            Assert.False(area);
        }

        [Fact]
        public void SeasNotesGoToTheirJarsAndAFullJarBrokenOnceHurtsTheBoss()
        {
            NewRunWithPlayer(-4, -4, pathfinding: true);
            var jars = new[] { "Yellow", "Blue", "Red", "White" }.Select(c => Spawn("Prefabs/Boss/Sea/Jar_" + c, -4, -4)).ToArray();
            var boss = Spawn("Prefabs/Boss/Sea", 4, 4);
            EngineHost.Run(12);
            Assert.InRange(jars.Sum(j => j.GetComponentInChildren<AbsorbNotesBehaviour>().CollectNotesCount), 2, 6);

            // Setting the yellow jar to 10 notes and pushing Right-Vertical down for 0.3 seconds
            // must break every jar. One Magic_Yellow then appears and leaves the boss at 15
            // health.
            jars[0].GetComponentInChildren<AbsorbNotesBehaviour>().CollectNotesCount = 10;
            EngineHost.SetAxis("Right-Vertical", -1);
            EngineHost.Run(0.3f);
            EngineHost.SetAxis("Right-Vertical", 0);
            Assert.All(jars, j => Assert.True(j.GetComponent<JarBreakUpBehaviour>().IsBreakUp));
            EngineHost.Run(1);
            Assert.Single(All("Magic_Yellow"));
            Assert.Equal(15, Health(boss));
            Assert.Equal("Hit", Anim(boss));
            // The expected release time is 2 × 0.9^4 = 2 × 0.6561 = 1.3122, compared to 3 decimal
            // places, so the actual value must round to 1.312.
            Assert.Equal(2 * 0.9f * 0.9f * 0.9f * 0.9f, boss.GetComponent<ReleaseColorNotesBehaviour>().ReleaseNotesTime, 3);
            KillForRewards(boss, "S_123", "1190");
        }

        [Fact]
        public void AgeSummonsSpidersByStageAndTheyGoWithIt()
        {
            NewRunWithPlayer(0, -8, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Age", 0, 4);
            EngineHost.Run(5.1f);
            Assert.Equal(4, All("Spider").Length);

            Hurt(boss, 5);
            // Two hits, 5 then 30, are followed by 8 seconds, after which there must be 20
            // spiders. Four of them are in the corner with x < -6 and y > 4. Hurting one spider
            // then adds one more.
            Hurt(boss, 30);
            EngineHost.Run(8);
            var spiders = All("Spider");
            Assert.Equal(20, spiders.Length);
            Assert.Equal(4, spiders.Count(s => s.transform.position.x < -6 && s.transform.position.y > 4));

            Hurt(spiders[0], 1);
            EngineHost.Run(1);
            Assert.Equal(21, All("Spider").Length);

            Hurt(boss, 50);
            EngineHost.Run(5.1f);
            Assert.Equal(25, All("Spider").Length);
            KillForRewards(boss, "A_124", "1192");
            // One step after the kill, every spider must be gone along with the boss.
            EngineHost.Step();
            Assert.Empty(All("Spider"));
        }

        [Fact]
        public void ElexanderWandersUnderHolyLightSummonsWhenHurtAndHisFairySparesHimOnce()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Elexander", 0, 4);
            var fairy = Spawn("Prefabs/Boss/Elexander/Halfairy", 1, 5);
            var damage = boss.GetComponent<ElexanderDamageBehaviour>();
            EngineHost.Run(5);
            Assert.NotEqual(new Vector3(0, 4, 0), boss.transform.position);
            Assert.InRange(All("Glory").Length, 5, 30);
            EngineHost.Run(5);
            Assert.True(player.GetComponent<PlayerDamageBehaviour>().CurrentHealth < 6);

            // Five single hurts with no step between must leave three minions at once.
            for (var i = 0; i < 5; i++)
            {
                Hurt(boss, 1);
            }
            Assert.Equal(3, All("Minion").Length);

            // The fairy undoes the first lethal hit: it prays within 2 seconds, is hidden 2.1
            // seconds later, and the boss is back at 10 health with CurrentLifeUp 2. The second
            // lethal hit restores 10 health again without the fairy and drops CurrentLifeUp to 1.
            Hurt(boss, 1000);
            EngineHost.Run(2);
            Assert.Equal("Pray", fairy.GetComponent<SkeletonAnimation>().AnimationName);
            EngineHost.Run(2.1f);
            Assert.False(fairy.activeSelf);
            Assert.Equal(10, damage.CurrentHealth);
            Assert.Equal(2, damage.CurrentLifeUp);

            Hurt(boss, 1000);
            EngineHost.Run(4.1f);
            Assert.Equal(10, damage.CurrentHealth);
            Assert.Equal(1, damage.CurrentLifeUp);
            KillForRewards(boss, "E_125", "1154", "1156", "1158", "1160");
        }

        [Fact]
        public void ElexanderWandersAgainOnceHomeAfterThePlayerRunsAway()
        {
            NewRunWithPlayer(0, 3, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Elexander", 0, 4);
            var home = HomeOnceThePlayerRunsAway(boss, "ElexanderFreeAI");
            EngineHost.Run(4);
            Assert.True(Vector3.Distance(home, boss.transform.position) > 1);
        }

        [Fact]
        public void ZekesPawFallsOnThePlayerEveryFiveSecondsAndRisesAgain()
        {
            NewRunWithPlayer(3, -2, pathfinding: true);
            var paw = Spawn("Prefabs/Boss/Zeke", 0, 25);
            // Steps up to 600 frames until a Warning exists. The paw then waits at (3, 30), above
            // the player at x = 3, and the warning sits at (3, -3), one unit below the player.
            for (var i = 0; i < 600 && All("Warning").Length == 0; i++)
            {
                EngineHost.Step();
            }
            Near(3, 30, paw);
            Near(3, -3, All("Warning").Single());

            // Within 1.5 seconds the paw drops onto the player's spot and its ground effect lands
            // at (3, -3.4). 2.5 seconds later the paw has risen to y = 25, not back to 30.
            var printed = Printed(() => EngineHost.Run(1.5f));
            Near(3, -2, paw);
            Near(3, -3.4f, All("GroundEffect").Single());
            Assert.Contains("play Zeke_Attack", printed);
            Assert.Equal("Idle", Anim(paw));
            EngineHost.Run(2.5f);
            Near(3, 25, paw);
            Assert.Equal("Down", Anim(paw));

            var kills = KillCount("KillLion");
            Hurt(paw, 1000);
            EngineHost.Run(1.2f);
            Assert.False(paw);
            Assert.Equal(kills + 1, KillCount("KillLion"));
        }

        [Fact]
        public void AsmodeusCallsUpTwoAtATimeUpToEightAndTheGardenerBossPlants()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Asmodeus", 6, 4);
            var gardener = Spawn("Prefabs/Boss/Gardener", -6, 3);
            EngineHost.Run(3.2f);
            // Minions at x = 6 belong to the boss: two at 3.2 seconds and eight at 18.2 seconds.
            // The count must not rise past eight, and any minion elsewhere comes from the gardener
            // side.
            Assert.Equal(2, All("Minion").Count(m => m.transform.position.x == 6));
            EngineHost.Run(15);
            Assert.Equal(8, All("Minion").Count(m => m.transform.position.x == 6));
            Assert.Contains(All("Minion"), m => m.transform.position.x != 6);

            KillForRewards(boss, "A_113", "1092");
            Assert.Contains(5, JObject.FromObject(GameInfo.Instance)["_defeatedSinBoss"].Values<int>());
            var kills = KillCount("KillGardener");
            Hurt(gardener, 1000);
            EngineHost.Run(1.2f);
            Assert.Equal(kills + 1, KillCount("KillGardener"));
        }
    }
}
