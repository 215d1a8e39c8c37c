/*
 * Runs each boss fight in the engine host against a player placed at (0, -6) with pathfinding. It
 * checks the boss's phases by polling its Spine animation name, counting bullets tagged BossBullet
 * and finding objects by name. Each fight ends in KillForRewards, which checks what the death
 * unlocks: the achievement printed, the props unlocked and the sin-boss index recorded in
 * GameInfo. Several checks use RunUntil, so phases that start at slightly varying times still pass
 * within a time budget.
 */
using System;
using System.Linq;
using Assets.Scripts.Controller.Boss;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using Brivenex.AC.Service.RangeShot;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class Boss1Tests
    {
        /// <summary>
        /// Matches any object whose name contains the word, so the first "Shield" or "Ball" found
        /// counts and clones are matched too.
        /// </summary>
        private static GameObject Find(string word)
        {
            return UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name.Contains(word));
        }

        /// <summary>
        /// Advances time 0.1 s at a time and checks after each step. It returns true at the first
        /// step where done holds, and false once the time budget runs out. A 2.5 s budget allows
        /// about 25 checks.
        /// </summary>
        private static bool RunUntil(Func<bool> done, float seconds)
        {
            for (var t = 0f; t < seconds; t += 0.1f)
            {
                EngineHost.Run(0.1f);
                if (done())
                {
                    return true;
                }
            }
            return false;
        }

        private static string Anim(GameObject boss)
        {
            // An empty string stands in for a missing animation, so string assertions never
            // receive null.
            return boss.GetComponentInChildren<SkeletonAnimation>().AnimationName ?? "";
        }

        private static int BossBullets()
        {
            return UnityEngine.Object.FindObjectsOfType<BulletController>().Count(b => b.CompareTag("BossBullet"));
        }

        // Kills the boss and checks what its death gives: the sin boss it counts as (or none), its props, its achievement.
        private static void KillForRewards(GameObject boss, int sinIndex, string achievement, string[] props, Action dying = null)
        {
            var printed = Printed(() =>
            {
                Hurt(boss, 1000);
                EngineHost.Step();
                if (dying != null)
                {
                    dying();
                }
                EngineHost.Run(1.2f);
            });
            // A destroyed Unity object compares as false, so this checks that the boss object is
            // gone.
            Assert.False(boss);
            Assert.Contains("unlock achievement BC_ACH_" + achievement, printed);
            Assert.All(props, p => Assert.False(new PropsLockManager().IsProplocked(p)));
            // A sinIndex below zero marks a boss that counts as no sin boss, so that record is not
            // checked.
            if (sinIndex >= 0)
            {
                // GameInfo is serialized to JSON and its _defeatedSinBoss array is searched for
                // the index.
                Assert.Contains(sinIndex, JObject.FromObject(GameInfo.Instance)["_defeatedSinBoss"].Values<int>());
            }
        }

        [Fact]
        public void SamaelSleepsUntilHurtThenFiresAndSpraysSineWavesNearDeath()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Samael", 0, 2);
            EngineHost.Run(3);
            Assert.Equal("Sleep", Anim(boss));
            Assert.Equal(0, BossBullets());
            // Before being hurt, Samael sleeps for 3 s with no bullets and no patrol.
            Assert.False(boss.GetComponent<EnemyPatrolAI>().IsPotrol);

            Hurt(boss, 1);
            EngineHost.Step();
            Assert.Equal("Awake", Anim(boss));
            EngineHost.Run(0.6f);
            // About 0.6 s after waking it has fired 5 bullets, and by 2 s later it patrols and
            // plays an attack clip.
            Assert.Equal(5, BossBullets());
            EngineHost.Run(2);
            Assert.True(boss.GetComponent<EnemyPatrolAI>().IsPotrol);
            Assert.EndsWith("_Attack", Anim(boss));

            var before = BossBullets();
            Hurt(boss, 6);
            EngineHost.Run(1.1f);
            // Below 10 health after the 6-point hit, it sprays at least 10 more bullets within 1.1
            // s.
            Assert.True(BossBullets() - before >= 10);
            KillForRewards(boss, 0, "S_108", new[] { "1086" });
        }

        [Fact]
        public void BeelzebubHoldsFireThenShootsAndItsWingPassesHurtToItsCore()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Beelzebub", 0, 2);
            EngineHost.Run(3.3f);
            Assert.Equal(0, BossBullets());
            EngineHost.Run(0.5f);
            Assert.Equal(3, BossBullets());

            Hurt(boss.transform.Find("Wing").gameObject, 4);
            // Hurting the wing by 4 lowers the core's health to 6.
            Assert.Equal(6, boss.GetComponent<DamageBehaviour>().CurrentHealth);
            KillForRewards(boss, 1, "B_109", new[] { "1084" },
                () => Assert.All(boss.GetComponentsInChildren<SkeletonAnimation>(), s => Assert.Equal("Death", s.AnimationName)));
        }

        [Fact]
        public void MammonCallsUpItsSwordThenAShieldThatGuardsItThenItsBall()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Mammon", 0, 3);
            EngineHost.Run(3.2f);
            Assert.Equal("CallUp", Anim(boss));
            Assert.Equal(0, BossBullets());
            EngineHost.Run(1.5f);
            Assert.NotNull(Find("MammonSword"));
            // The call-up runs about 3.2 s in, and 1.5 s later the sword exists and 3 boss bullets
            // are out.
            Assert.Equal(3, BossBullets());

            var damage = boss.GetComponent<DamageBehaviour>();
            Hurt(boss, 10);
            EngineHost.Run(0.6f);
            var shield = Find("Shield");
            Hurt(boss, 5);
            // Once the shield is up, a 5-point hit on the boss leaves its health at 10.
            Assert.Equal(10, damage.CurrentHealth);

            EngineHost.Run(1);
            Hurt(shield, 5);
            EngineHost.Run(0.7f);
            // Breaking the shield makes the boss damageable again and brings out the ball.
            Assert.True(damage.CanDamage);
            Assert.NotNull(Find("Ball"));
            KillForRewards(boss, 2, "M_110", new[] { "1082" });
        }

        [Fact]
        public void BerialWakesThenFiresAndItsHandsSlamAndSweepAcrossThePlayersRow()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Berial", 0, 4);
            var body = boss.transform.Find("Body").gameObject;
            var left = boss.transform.Find("LeftHand");
            var right = boss.transform.Find("RightHand");
            EngineHost.Run(1.1f);
            Assert.Equal("Awake", Anim(body));
            Assert.Equal(0, BossBullets());
            bool slammed = false, leftSwept = false, rightSwept = false;
            for (var i = 0; i < 60; i++)
            {
                EngineHost.Run(0.1f);
                slammed |= Find("Ground_Fracturing") != null;
                // The loop records at any point in 6 s whether the ground fractured and whether
                // each hand reached the player's row (y = -6) on the opposite side.
                leftSwept |= left.position.y == -6 && left.position.x > 0;
                rightSwept |= right.position.y == -6 && right.position.x < 0;
            }
            Assert.True(slammed && leftSwept && rightSwept);
            Assert.True(BossBullets() > 0);

            Hurt(body, 5);
            // Hurting the body by 5 is expected to leave the root's health at 15.
            Assert.Equal(15, boss.GetComponent<DamageBehaviour>().CurrentHealth);
            KillForRewards(boss, 3, "B_111", new[] { "1088" }, () => Assert.Equal("Death", Anim(body)));
        }

        [Fact]
        public void LuciferDropsFeathersRoundItsBubbleThenCastsTheEndResultAndAuroraNearDeath()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var hp = player.GetComponent<PlayerDamageBehaviour>();
            // Health is raised to 100 so the player survives long enough for every phase of the
            // fight.
            hp.MaxHealth = 100;
            hp.CurrentHealth = 100;
            var boss = Spawn("Prefabs/Boss/Lucifer", 0, 5);
            EngineHost.Run(1);
            // Within 1 s Lucifer has moved off the centre line.
            Assert.NotEqual(0, boss.transform.position.x);
            Assert.True(RunUntil(() => Find("Bubble") != null, 2.5f));
            // The check waits until exactly 7 feather clones exist at the same time.
            Assert.True(RunUntil(() => UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == "Feather(Clone)") == 7, 7));
            Assert.True(RunUntil(() => Find("FeatherExplosion") != null, 6));

            var damage = boss.GetComponent<DamageBehaviour>();
            Hurt(boss, 16);
            // After the 16-point hit, the end result phase is recognised by
            // InputHelper.InPutCancel turning true.
            Assert.True(RunUntil(() => InputHelper.InPutCancel, 9));
            Assert.True(RunUntil(() => hp.CurrentHealth < 100, 1.5f));
            Assert.True(RunUntil(() => Find("PlayerMirror") != null, 9));
            EngineHost.Step();
            // The mirror stands at (0, 6, 0) while the boss cannot be damaged. When the boss
            // becomes damageable again, the mirror is gone.
            Assert.Equal(new Vector3(0, 6, 0), Find("PlayerMirror").transform.position);
            Assert.False(damage.CanDamage);
            Assert.True(RunUntil(() => damage.CanDamage, 10.5f));
            Assert.Null(Find("PlayerMirror"));
            KillForRewards(boss, 4, "L_112", new[] { "1090" });
        }

        [Fact]
        public void KillingLuciferDuringTheEndResultGivesThePlayerHisButtonsBack()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var hp = player.GetComponent<PlayerDamageBehaviour>();
            hp.MaxHealth = 100;
            hp.CurrentHealth = 100;
            player.GetComponent<Behaviour.DrainSoulBehaviour>().CurrentSoul = 20;
            var boss = Spawn("Prefabs/Boss/Lucifer", 0, 5);
            EngineHost.Run(1);
            Hurt(boss, 16);
            Assert.True(RunUntil(() => InputHelper.InPutCancel, 9));
            // Lucifer is killed while InPutCancel is set.
            Hurt(boss, 1000);
            EngineHost.Run(2.5f);
            Assert.False(boss);
            Spawn("Prefabs/Props/Any/Shanhaijing", 0, -6);
            EngineHost.Run(0.2f);
            Press("UseActive");
            // Using a prop afterwards must still work, so input has been given back to the player.
            Assert.NotNull(Find("Shanhaijing(Clone)"));
        }

        [Fact]
        public void AWanderingBubbleShieldsThePlayerFromHarmAndFromTheEndResultWhileInside()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var hp = player.GetComponent<PlayerDamageBehaviour>();
            var lucifer = Spawn("Prefabs/Boss/Lucifer", 0, 5).GetComponent<LuciferController>();
            Spawn("Prefabs/Boss/Lucifer/BubbleMaker");
            EngineHost.Run(5.1f);
            Assert.NotNull(Find("WanderingBubble"));
            // Inside the wandering bubble, the player cannot be damaged and the end result does no
            // damage.
            Assert.False(hp.CanDamage);
            Assert.False(lucifer.IsTheEndResultDamage);

            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(1);
            EngineHost.SetAxis("Horizontal", 0);
            // After walking right for 1 s and leaving the bubble, both kinds of damage apply
            // again.
            Assert.True(hp.CanDamage);
            Assert.True(lucifer.IsTheEndResultDamage);
        }

        [Fact]
        public void LeviathanRisesAtItsPointsAndJetsAtTheMarkedPlayerOrSpinsItsMainJet()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Leviathan");
            var ai = boss.GetComponent<Brivenex.AC.Behaviour.Ai.Boss.LeviathanPointRandomAI>();
            var jet = boss.transform.Find("Jet");
            EngineHost.Run(4.1f);
            // Leviathan first rises at (-8, -2, 0) with its collider on, and a second later marks
            // the player's position with a light at z = -1.
            Assert.Equal(new Vector3(-8, -2, 0), boss.transform.position);
            Assert.Equal("Right_Appear", Anim(boss));
            Assert.True(boss.GetComponent<Collider>().enabled);
            EngineHost.Run(1);
            Assert.Equal(new Vector3(0, -6, -1), Find("Light").transform.position);
            Assert.Equal("Right_Attack", Anim(boss));
            EngineHost.Run(1);
            Assert.Null(Find("Light"));
            Assert.NotEqual(Vector3.zero, jet.eulerAngles);

            // The main phase is waited for for up to 40 s. In it, the spine is hidden, the water
            // ball is shown and the jet keeps turning.
            Assert.True(RunUntil(() => ai.IsMain, 40));
            Assert.False(boss.transform.Find("Spine").gameObject.activeSelf);
            Assert.True(boss.transform.Find("WaterBall").gameObject.activeSelf);
            EngineHost.Run(1.5f);
            var angles = jet.eulerAngles;
            EngineHost.Run(0.2f);
            Assert.NotEqual(angles, jet.eulerAngles);
            KillForRewards(boss, 6, "L_114", new[] { "1094" }, () => Assert.False(jet));
        }

        [Fact]
        public void TheWerewolfFlashesBesideThePlayerAndClawsIt()
        {
            var player = NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Werewolf", 0, 4);
            var claw = boss.transform.Find("Claw");
            EngineHost.Run(3.4f);
            Assert.Equal(new Vector3(0, 4, 0), boss.transform.position);
            Assert.False(claw.gameObject.activeSelf);
            Assert.True(RunUntil(() => Anim(boss).EndsWith("_Flash_Forward"), 1.2f));
            Assert.True(RunUntil(() => boss.transform.position.y == -6, 1.2f));
            Assert.InRange(Mathf.Abs(boss.transform.position.x), 2.5f, 3.5f);
            EngineHost.Step();
            Assert.EndsWith("_Flash_Stop", Anim(boss));

            Assert.True(RunUntil(() => claw.gameObject.activeSelf, 2));
            // The claw's collider centre lies 2.5 on the player's side. With the boss at x = +3,
            // that gives -2.5.
            Assert.Equal(-2.5f * Mathf.Sign(boss.transform.position.x), claw.GetComponent<BoxCollider>().center.x);
            EngineHost.Step();
            // One step after the claw appears, the player's health is 3.
            Assert.Equal(3, player.GetComponent<PlayerDamageBehaviour>().CurrentHealth);
            Assert.True(RunUntil(() => !claw.gameObject.activeSelf, 0.5f));
            // The werewolf counts as no sin boss but unlocks three props.
            KillForRewards(boss, -1, "W_116", new[] { "1152", "1150", "1166" });
        }

        [Fact]
        public void TheWerewolfGivesNothingWhileOtherEnemiesLive()
        {
            NewRunWithPlayer(0, -6, pathfinding: true);
            var boss = Spawn("Prefabs/Boss/Werewolf", 0, 4);
            Spawn("Prefabs/Enemy/Enemy", 6, 6);
            EngineHost.Run(0.5f);
            var printed = Printed(() =>
            {
                Hurt(boss, 1000);
                EngineHost.Run(1.2f);
            });
            Assert.False(boss);
            // With another enemy alive, killing the werewolf prints no W_116 achievement.
            Assert.DoesNotContain("W_116", printed);
        }
    }
}
