/*
 * Tests of the player's movement, shooting and weapon state, each starting from a fresh engine
 * through NewPlayer, which loads the first level and spawns a camera and a player. Input goes
 * through EngineHost axes and runs of simulated time. Results are read from the player, from
 * services found through its ServiceLocator, from the active bullets and from the targets' health.
 * Passing a data directory to NewPlayer keeps the saves written there, and the continue test
 * depends on that.
 */
using System;
using System.IO;
using System.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.Move;
using UnityEngine;
using Xunit;
using static Brivenex.AC.Tests.Host;

namespace Brivenex.AC.Tests
{
    public class PlayerTests
    {
        private static PlayerController NewPlayer(string data = null)
        {
            // Without a directory, Host.Reset sets up the engine. With one, the engine is reset
            // over that directory, so files saved there earlier in the same test can be read back.
            if (data == null)
            {
                Host.Reset();
            }
            else
            {
                EngineHost.Reset(Path.Combine(AppContext.BaseDirectory, "Resources"), data);
            }
            SceneManager.Instance.LoadFirstLevel();
            // The level gets a tenth of a second to load before the camera and the player are
            // spawned into it.
            EngineHost.Run(0.1f);
            Spawn("Prefabs/MainCamera");
            return Spawn("Prefabs/Player").GetComponent<PlayerController>();
        }

        private static BulletController[] Bullets()
        {
            // Unity's FindObjectsOfType returns only active objects, so bullets that have gone
            // back to the pool are not counted.
            return UnityEngine.Object.FindObjectsOfType<BulletController>();
        }

        // Holds the stick for three frames, then lets go and waits.
        private static void Fire(string axis, float value, float wait)
        {
            EngineHost.SetAxis(axis, value);
            EngineHost.Run(0.05f);
            EngineHost.SetAxis(axis, 0);
            EngineHost.Run(wait);
        }

        [Fact]
        public void TheLeftStickMovesThePlayerAndTurnsIt()
        {
            var player = NewPlayer();
            EngineHost.Run(0.1f);
            var move = (NormalMoveService)player.ServiceLocator.GetInstance<IMoveService>();
            int begun = 0, ended = 0;
            move.OnBeginMoved += (o, e) => begun++;
            move.OnEndMoved += (o, e) => ended++;

            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(1);
            // The range allows a move speed of roughly 5 to 8 units a second at full stick.
            Assert.InRange(player.transform.position.x, 5f, 8f);
            Assert.Equal(DirectionType.Right, player.CurrentDir);
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.SetAxis("Vertical", 1);
            EngineHost.Run(0.5f);
            Assert.Equal(DirectionType.Up, player.CurrentDir);
            EngineHost.SetAxis("Vertical", 0);
            // With no stick input the player turns back to face down.
            EngineHost.Run(0.5f);

            Assert.Equal(DirectionType.Down, player.CurrentDir);
            // Turning from right to up without letting go counts as a single move, so the begin
            // and end events each fire once.
            Assert.Equal(1, begun);
            Assert.Equal(1, ended);
        }

        [Fact]
        public void InvertedMoveGoesAgainstTheStickAndRandomMoveGoesWithoutIt()
        {
            var player = NewPlayer();
            EngineHost.Run(0.1f);
            // Flags set on this data object change how the running service moves the player on the
            // next frames, as the asserts below show.
            var data = player.ServiceLocator.GetInstance<IMoveService>().Data;
            data.InvertMove = true;
            EngineHost.SetAxis("Horizontal", 1);
            EngineHost.Run(0.5f);
            Assert.True(player.transform.position.x < -2);
            Assert.Equal(DirectionType.Left, player.CurrentDir);

            data.InvertMove = false;
            data.RandomMove = true;
            EngineHost.SetAxis("Horizontal", 0);
            EngineHost.Run(0.5f);
            // Distance is measured only over the second half-second, with the stick at rest the
            // whole time.
            var from = player.transform.position;
            EngineHost.Run(0.5f);
            Assert.True(Vector3.Distance(from, player.transform.position) > 0.5f);
        }

        [Fact]
        public void TheRightStickFiresPlayerBulletsOnTheCooldownAtTheTarget()
        {
            var player = NewPlayer();
            // The target is placed at x 5, y 0.7, to the right of the player, so a shot aimed
            // right reaches it.
            var target = Spawn("Prefabs/Target", 5, 0.7f);
            EngineHost.Run(0.1f);
            var combat = Combat(player);
            int entered = 0, exited = 0;
            combat.OnEnterCombated += (o, e) => entered++;
            combat.OnExitCombated += (o, e) => exited++;

            EngineHost.SetAxis("Right-Horizontal", 1);
            EngineHost.Run(0.05f);
            // The first bullet exists within the first three frames of holding the stick.
            Assert.Equal("PlayerBullet(Clone)", Bullets().Single().name);
            EngineHost.Run(0.9f);
            EngineHost.SetAxis("Right-Horizontal", 0);
            EngineHost.Run(0.5f);

            Assert.Equal(7, Health(target));
            // Holding the stick for about a second and then releasing it counts as one combat,
            // entered once and left once.
            Assert.Equal(1, entered);
            Assert.Equal(1, exited);
        }

        [Fact]
        public void BulletsFlyUntilTheirReleaseTimeAndGoBackToThePool()
        {
            var player = NewPlayer();
            EngineHost.Run(0.1f);
            EngineHost.SetAxis("Right-Vertical", 1);
            EngineHost.Run(0.05f);
            EngineHost.SetAxis("Right-Vertical", 0);
            var bullet = Bullets().Single();
            var from = bullet.transform.position;
            EngineHost.Run(0.5f);
            // A rise of 20 in half a second is a speed of 40 units a second, with no sideways
            // drift.
            Assert.Equal(20, bullet.transform.position.y - from.y, 0);
            Assert.Equal(from.x, bullet.transform.position.x, 3);

            EngineHost.Run(0.5f);
            Assert.False(bullet.gameObject.activeSelf);
            EngineHost.SetAxis("Right-Horizontal", -1);
            EngineHost.Run(0.05f);
            // The bullet released after about a second is reused for the next shot instead of a
            // new instance being made.
            Assert.Same(bullet, Bullets().Single());
            Assert.True(bullet.transform.position.x < player.transform.position.x);
        }

        [Fact]
        public void WeaponChangesSwapTheShotAndTheBullet()
        {
            var player = NewPlayer();
            var target = Spawn("Prefabs/Target", 2, 1);
            EngineHost.Run(0.1f);
            var combat = Combat(player);

            combat.ChangeWeapon(RangeShotType.PlayerRandomSprial);
            var pellets = 0;
            combat.RangeShotService.OnPreviewShot += (o, e) => pellets++;
            Fire("Right-Vertical", -1, 2);
            Assert.Equal(RangeShotType.PlayerRandomSprial, player.CurWeapon);
            // The spiral weapon raises 13 preview-shot events for one short press.
            Assert.Equal(13, pellets);

            var second = Spawn("Prefabs/Target", 2, 0);
            combat.ChangeWeapon(RangeShotType.LH_FIRE);
            Fire("Right-Horizontal", 1, 1);
            // The two targets stand one above the other at x 2, and both end at the same health
            // after one shot.
            Assert.Equal(6, Health(target));
            Assert.Equal(6, Health(second));
            combat.ChangeBackWeapon();
            // Changing back puts the weapon at index 2 of the list back in use.
            Assert.Same(combat.WeaponList[2], combat.RangeShotService);
            EngineHost.Run(2);

            combat.ChangeWeapon(RangeShotType.Nway);
            combat.ChangeWeaponPrefab("ShuQian");
            // With the double gun, one press fires twice: one bullet lands left of x 0 and one
            // right of x 1, both made from the ShuQian prefab.
            combat.ChangeDoubleGunWeapon();
            var fired = 0;
            combat.OnPreviewFire += (o, e) => fired++;
            Fire("Right-Horizontal", 1, 0);
            var shots = Bullets();
            Assert.Equal(2, fired);
            Assert.Equal(RangeShotType.Nway, player.CurWeapon);
            Assert.Equal(new[] { "ShuQian(Clone)", "ShuQian(Clone)" }, shots.Select(b => b.name));
            Assert.True(shots[0].transform.position.x < 0 && shots[1].transform.position.x > 1);
        }

        [Fact]
        public void StatusesAddedToTheGunRideOnItsBullets()
        {
            var player = NewPlayer();
            var first = Spawn("Prefabs/Target", 5, 0.7f);
            var second = Spawn("Prefabs/Target", 7, 0.7f);
            EngineHost.Run(0.1f);
            var damage = player.GetComponent<PlayerDamageBehaviour>();
            // Health starts at 3 so that any gain from the status can be seen.
            damage.CurrentHealth = 3;
            var combat = Combat(player);
            combat.AddStatus(new AddHealthStatus());
            // Penetrating bullets pass through the target at x 5 and hit the one at x 7 as well.
            combat.SetBulletPenetrate(true);

            Fire("Right-Horizontal", 1, 0.5f);
            // The AddHealth status on the gun raised health from 3 to 5 during this volley.
            Assert.Equal(5, damage.CurrentHealth);
            combat.RemoveStatus(StatusType.AddHealth);
            Fire("Right-Horizontal", 1, 0.5f);

            // With the status removed, the second volley leaves health at 5.
            Assert.Equal(5, damage.CurrentHealth);
            Assert.Equal(8, Health(first));
            Assert.Equal(8, Health(second));
        }

        [Fact]
        public void AContinuedRunGivesThePlayerBackItsWeapon()
        {
            // The returned directory is passed on, so the continue step later reads the save made
            // here.
            var data = Host.Reset();
            var player = NewPlayer(data);
            EngineHost.Run(0.1f);
            Combat(player).ChangeWeapon(RangeShotType.PlayerRandomSprial);
            // Running SceneInitial writes the autosave that ContinueWithPlayer reads.
            Spawn("Prefabs/SceneInitial");
            EngineHost.Run(0.5f);

            player = ContinueWithPlayer(data).GetComponent<PlayerController>();

            Assert.Equal(RangeShotType.PlayerRandomSprial, player.CurWeapon);
            Assert.Same(Combat(player).WeaponList[2], Combat(player).RangeShotService);
        }

        [Fact]
        public void AHomingBulletTurnsOntoItsTarget()
        {
            Host.Reset();
            var target = Spawn("Prefabs/Target", 6, 6);
            var bullet = Spawn("Prefabs/Bullet/Bullet").GetComponent<BulletController>();
            // A bullet spawned by hand gets its tag, release time and damage type set here, since
            // no gun fires it.
            bullet.tag = "PlayerBullet";
            bullet.ReleaseTime = 5;
            bullet._DamageType = new DamageTypeStrike();
            // The bullet is shot with the target's transform. Within two seconds it reaches the
            // target at (6, 6), and the target's health reads 9.
            bullet.Shot(10, 90, 0, 0, true, target.transform, 90, false, 0, 0, BulletOverlayType.Dynamic);
            EngineHost.Run(2);
            Assert.Equal(9, Health(target));
        }
    }
}
