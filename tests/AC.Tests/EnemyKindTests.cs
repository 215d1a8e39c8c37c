using System.Linq;
using Assets.Scripts.Behaviour.Enemy;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Data;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    /// <summary>
    /// Covers enemy kinds with their own mechanics: timed vulnerability, revival, summoning and
    /// explosions.
    /// </summary>
    public class EnemyKindTests
    {
        private static void Hit(GameObject go, float attack)
        {
            DamageData.ApplyDamage(go, null, attack, new DamageTypeHurt());
        }

        [Fact]
        public void TheMechanicalMouseRaisesTheAlarmThenExplodes()
        {
            var player = NewRunWithPlayer();
            var mouse = Spawn("Prefabs/Enemy/MechanicalMice", 8);
            // By 2.4 s the mouse plays its warning facing left and has not hurt the player yet.
            EngineHost.Run(2.4f);
            var at = mouse.transform.position;
            Assert.Equal("Left_Warning", Anim(mouse));
            Assert.Equal(6, Health(player));

            EngineHost.Run(1);
            // The mouse stays within 0.05 of where it warned, then explodes with attack 12 and
            // ends at 0 health.
            Assert.True(Vector3.Distance(at, mouse.transform.position) < 0.05f);
            Assert.Equal(12, All("Explosion").Single().GetComponent<ExplosionBehaviour>().Attack);
            Assert.Equal(0, Health(mouse));
            Assert.True(Health(player) < 6);
        }

        [Fact]
        public void TheSpellCasterMarksThePlayerAndAMagicFallsThere()
        {
            var player = NewRunWithPlayer();
            var caster = Spawn("Prefabs/Enemy/Spell", 6);
            EngineHost.Run(2);
            // The mark is at the player's position, drawn at z = -1, and no magic exists yet.
            Assert.Equal(new Vector3(0, 0, -1), All("SpellLight").Single().transform.position);
            Assert.Empty(All("FireMagicLate").Concat(All("IceMagic")).Concat(All("ElectricMagic")));
            var at = caster.transform.position;

            EngineHost.Run(1);
            // Exactly one of the three magic kinds falls at the origin, tagged Enemy. The caster
            // holds still until it has fallen and moves only afterwards.
            var magic = All("FireMagicLate").Concat(All("IceMagic")).Concat(All("ElectricMagic")).Single();
            Assert.Equal("Enemy", magic.tag);
            Assert.Equal(Vector3.zero, magic.transform.position);
            Assert.True(Health(player) < 6);
            Assert.Equal(at, caster.transform.position);
            EngineHost.Run(1.2f);
            Assert.NotEqual(at, caster.transform.position);
        }

        [Fact]
        public void TheBomberArmourRingsItselfWithBombsEveryTenSeconds()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/Enemy/BomberArmor", 4);
            // No bombs after 10 s. By 10.7 s there are four to six, each 2 to 3 units from the
            // armour's spawn point (4,0).
            EngineHost.Run(10);
            Assert.Empty(All("Bomb"));
            EngineHost.Run(0.7f);
            var bombs = All("Bomb");
            Assert.InRange(bombs.Length, 4, 6);
            Assert.All(bombs, b => Assert.InRange(Vector3.Distance(b.transform.position, new Vector3(4, 0, 0)), 2, 3));
        }

        [Fact]
        public void TheHickoryCanOnlyBeHurtWhileFiringItsMissile()
        {
            NewRunWithPlayer();
            var hickory = Spawn("Prefabs/Enemy/Hickory", 6);
            var damage = hickory.GetComponent<DamageBehaviour>();
            // It is only damageable during the attack window, roughly 3.5 s to 4.3 s. The missile
            // appears one unit left of and one unit above it.
            EngineHost.Run(3.5f);
            Assert.False(damage.CanDamage);
            EngineHost.Run(0.8f);
            Assert.True(damage.CanDamage);
            Assert.Equal("Left_Attack", Anim(hickory));
            Assert.Equal(hickory.transform.position + new Vector3(-1, 1, 0), All("HomingMissile").Single().transform.position);
            EngineHost.Run(0.6f);
            Assert.False(damage.CanDamage);
        }

        [Fact]
        public void TheHunkAndTheMummyBurnThePlayerInTheirLine()
        {
            var player = NewRunWithPlayer();
            var hunk = Spawn("Prefabs/Enemy/Hunk", 3);
            EngineHost.Run(2.3f);
            Assert.Equal(DirectionType.Left, hunk.GetComponent<CharBasicController>().CurrentDir);
            Assert.Equal("Left_Attack", Anim(hunk));
            // The brimstone can damage while attacking, and its collider is off once the attack
            // ends.
            EngineHost.Run(0.3f);
            Assert.True(All("HunkBrimstone").Single().GetComponent<CloseHurtBehaviour>().CanCloseDamage);
            Assert.True(Health(player) < 6);
            EngineHost.Run(1.8f);
            Assert.False(All("HunkBrimstone").Single().GetComponent<Collider>().enabled);

            // This starts a new run. The mummy is placed off the player's line, and the player
            // takes no damage until moved 2 units to its left.
            player = NewRunWithPlayer(0, -4);
            var mummy = Spawn("Prefabs/Enemy/Mummy", 5, 4);
            EngineHost.Run(1);
            Assert.Equal(6, Health(player));
            player.transform.position = mummy.transform.position + new Vector3(-2, 0, 0);
            EngineHost.Run(0.5f);
            Assert.Equal("Attack", Anim(mummy));
            Assert.Equal(DirectionType.Left, mummy.GetComponent<CharBasicController>().CurrentDir);
            Assert.True(mummy.GetComponentInChildren<CloseHurtBehaviour>().GetComponent<Collider>().enabled);
            Assert.True(Health(player) < 6);
        }

        [Fact]
        public void TheSheWormsPartsAppearFireAndComeBackUntilBothAreDead()
        {
            var player = NewRunWithPlayer();
            var worm = Spawn("Prefabs/Enemy/TheSheWorm");
            EngineHost.Run(1);
            var body = All("The_She_Worm_Body").Single();
            var tail = All("The_She_Worm_Tail").Single();
            // The body is parented to the worm, and the tail is placed away from the origin.
            Assert.Same(worm.transform, body.transform.parent);
            Assert.NotEqual(Vector3.zero, tail.transform.position);
            Assert.True(Health(player) < 6);
            EngineHost.Run(0.8f);
            Assert.False(body.GetComponent<Collider>().enabled);

            // A killed body is replaced by a new one within 3.5 s. The worm dies only when both
            // the body and the tail are killed.
            Hit(body, 1000);
            EngineHost.Run(3.5f);
            Assert.False(body);
            Assert.Single(All("The_She_Worm_Body"));
            Hit(All("The_She_Worm_Body").Single(), 1000);
            Hit(tail, 1000);
            EngineHost.Run(1.5f);
            Assert.Equal(0, Health(worm));
        }

        [Fact]
        public void TheLionPawStrikesARandomPointAndGoesBackUp()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/AstarPath");
            var paw = Spawn("Prefabs/Enemy/LionPaw");
            // Idle, the paw waits at y = 40. It strikes one unit above its warning marker, then
            // goes back up playing Down.
            EngineHost.Run(30);
            Assert.Equal(40, paw.transform.position.y);
            EngineHost.Run(1.5f);
            var warning = All("LionWarning").Single().transform.position;
            Assert.Equal(warning + Vector3.up, paw.transform.position);
            Assert.Single(All("LionGround"));
            EngineHost.Run(2);
            Assert.Equal(40, paw.transform.position.y);
            Assert.Equal("Down", Anim(paw));
        }

        [Fact]
        public void TheCockroachBurrowsNearDeathAndComesBackHealed()
        {
            NewRunWithPlayer();
            var roach = Spawn("Prefabs/Enemy/Cockroach", 6);
            EngineHost.Run(1);
            // Four damage sends it underground: collider and shadow off. It resurfaces at the same
            // spot with 5 health and starts moving again.
            Hit(roach, 4);
            EngineHost.Run(0.1f);
            var at = roach.transform.position;
            Assert.False(roach.GetComponent<Collider>().enabled);
            Assert.False(roach.transform.Find("Shadow").gameObject.activeSelf);
            Assert.Equal("Burrow_In", Anim(roach));

            EngineHost.Run(5);
            Assert.Equal(5, Health(roach));
            Assert.True(roach.GetComponent<Collider>().enabled);
            Assert.Equal("Burrow_Out", Anim(roach));
            Assert.Equal(at, roach.transform.position);
            EngineHost.Run(1.5f);
            Assert.NotEqual(at, roach.transform.position);
        }

        [Fact]
        public void GhostsHideAndMoveAndPhantomsFadeOutOfReach()
        {
            NewRunWithPlayer();
            Spawn("Prefabs/AstarPath");
            var ghost = Spawn("Prefabs/Enemy/Ghost", -5, 6).GetComponent<EnemyRandomTransparentBehaviour>();
            var phantom = Spawn("Prefabs/Enemy/Phantom", 3).GetComponent<Collider>();
            // The phantom's collider is off while the player is near and back on later. The ghost
            // hides completely (collider and light off), then reappears at full alpha somewhere
            // else.
            EngineHost.Run(1.5f);
            Assert.False(phantom.enabled);
            EngineHost.Run(2.2f);
            Assert.False(ghost.IsVisible());
            Assert.False(ghost.GetComponent<Collider>().enabled);
            Assert.False(ghost.GetComponentInChildren<Light>(true).gameObject.activeSelf);
            EngineHost.Run(0.5f);
            Assert.True(phantom.enabled);

            EngineHost.Run(9.2f);
            Assert.True(ghost.IsVisible());
            Assert.True(ghost.GetComponent<Collider>().enabled);
            Assert.Equal(1, ghost.GetComponentInChildren<SkeletonAnimation>().skeleton.A);
            Assert.NotEqual(new Vector3(-5, 6, 0), ghost.transform.position);
        }

        [Fact]
        public void TheTrickCandleLiesDeadHarmlessThenRevives()
        {
            NewRunWithPlayer();
            var candle = Spawn("Prefabs/Enemy/TrickCandle", 3);
            var damage = candle.GetComponent<DamageBehaviour>();
            EngineHost.Run(0.5f);
            // Ten damage does not destroy the candle. It lies harmless in Idle1 and revives with 3
            // health.
            Hit(candle, 10);
            EngineHost.Run(0.1f);
            Assert.Equal("Idle1", Anim(candle));
            Assert.False(damage.CanDamage);
            Assert.False(candle.GetComponent<CloseHurtBehaviour>().CanCloseDamage);

            EngineHost.Run(5);
            Assert.True(candle);
            Assert.Equal("Recovery", Anim(candle));
            Assert.Equal(3, damage.CurrentHealth);
            Assert.True(damage.CanDamage);
            Assert.True(candle.GetComponent<CloseHurtBehaviour>().CanCloseDamage);
        }

        [Fact]
        public void TheShieldTurnsWithItsHolderAndArmourBluntsPlayerBullets()
        {
            NewRunWithPlayer();
            var guard = Spawn("Prefabs/Enemy/ShieldGuard", 5);
            var armored = Spawn("Prefabs/Enemy/Armored", -3, 0.7f);
            // A shot fired left toward the armoured enemy has attack 0, and the armoured enemy's
            // health is 9 afterwards.
            EngineHost.SetAxis("Right-Horizontal", -1);
            EngineHost.Run(0.2f);
            EngineHost.SetAxis("Right-Horizontal", 0);
            Assert.Equal(0, Object.FindObjectsOfType<BulletController>().Single(b => b.CompareTag("PlayerBullet")).Attack);
            EngineHost.Run(1.3f);

            var shield = guard.GetComponentInChildren<EnemyShieldBehaviour>().GetComponent<BoxCollider>();
            // The guard's shield collider is offset to the left, the side facing the player.
            Assert.Equal(new Vector3(-0.6f, 0, 0), shield.center);
            Assert.Equal(new Vector3(0.3f, 1.2f, 1), shield.size);
            Assert.Equal(9, Health(armored));
        }

        [Fact]
        public void ASkillCallsUpOnItsTickUntilItIsRemoved()
        {
            // nothing in the game calls AddSkill: the test calls it as the absent skill loader would
            NewRunWithPlayer();
            // Skills are added to the base Enemy prefab. One Step lets the component start before
            // AddSkill.
            var skills = Spawn("Prefabs/Enemy/Enemy", 4).AddComponent<EnemySkillBehaviour>();
            EngineHost.Step();
            var data = new Data.Enemy.EnemySkillData { Id = "call", SkillType = (int)EnemySkillType.Call, Condition = (int)EnemySkillTriggerType.Tick, Tick = 1, PrefabPath = "Prefabs/Enemy/Minion" };
            skills.AddSkill(data);
            // With Tick 1 there are two minions after 1.1 s, the first at x = 4.
            EngineHost.Run(1.1f);
            Assert.Equal(2, All("Minion").Length);
            Assert.Equal(4, All("Minion")[0].transform.position.x, 3);

            // After RemoveSkill the count stays at 2 for another 2 s.
            skills.RemoveSkill(data);
            EngineHost.Run(2);
            Assert.Equal(2, All("Minion").Length);
        }
    }
}
