/*
 * One theory runs every shooter prefab through the same scene: a fresh run with the player at
 * (100, 0) and the shooter at the origin. The scene is stepped frame by frame until the shooter's
 * range combat service reports the volley complete. Each bullet is recorded once, in the frame it
 * first appears, as its z rotation and its distance from the origin times 60. The asserts compare
 * these with the row's expected count, speed range, centre and spread, and for some rows with the
 * exact sorted angles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;
using Xunit;

namespace Brivenex.AC.Tests
{
    public class ShotTests
    {
        // A shooter at the origin fires its first volley at the player, who stands at (100, 0): angle 90 (0 is down).
        // Checked: the bullet count, each bullet's speed, and its angle: the listed ones, or within centre ± spread.
        [Theory]
        [InlineData("Linear", 3, 40, 40, 0, 0, "0 0 0")]
        [InlineData("Nway", 5, 40, 40, 0, 30, "0 15 30 330 345")]
        [InlineData("NwayLockOn", 5, 40, 40, 90, 30, "60 75 90 105 120")]
        [InlineData("Random", 8, 1, 3, 180, 180, null)]
        [InlineData("RandomSpiral", 5, 39, 43, 180, 180, null)]
        [InlineData("RandomSpiralLockOn", 5, 39, 43, 90, 30, null)]
        [InlineData("RandomSpiralMulti", 16, 41, 43, 180, 180, null)]
        [InlineData("SinWaveBulletNway", 12, 40, 40, 180, 180, "20 60 100 140 140 180 180 220 220 260 300 340")]
        [InlineData("SinWaveBulletNwayLockOn", 12, 40, 40, 180, 180, "30 70 110 150 190 230 230 270 270 310 310 350")]
        [InlineData("Spiral", 4, 40, 40, 180, 15, "180 185 190 195")]
        [InlineData("SpiralMulti", 16, 40, 40, 180, 180, "0 5 45 50 90 95 135 140 180 185 225 230 270 275 315 320")]
        [InlineData("HomingLockOn", 3, 40, 40, 90, 0, "90 90 90")]
        [InlineData("PlayerRandomSpiral", 13, 39, 43, 0, 30, null)]
        [InlineData("FatherRednaxelaRandomSpiral", 13, 39, 43, 90, 30, null)]
        public void EachShotPatternLaysOutItsVolleyAsItsCodeComputes(string shooter, int count, float minSpeed, float maxSpeed,
            float centre, float spread, string angles)
        {
            Host.Reset();
            SceneManager.Instance.LoadFirstLevel();
            EngineHost.Run(0.1f);
            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/MainCamera"));
            UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Player"), new Vector3(100, 0, 0), Quaternion.identity);
            var enemy = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Shooters/" + shooter));
            var done = false;
            // The handler sets done once the shooter's first volley ends, which stops the stepping
            // loop.
            enemy.GetComponent<EnemyController>().ServiceLocator.GetInstance<IRangeCombatService>().OnFireCompleted += (o, e) => done = true;

            // a bullet is seen at the end of the frame it is shot in: turned to its angle, one frame's flight from the origin
            var seen = new Dictionary<BulletController, Vector2>();
            // The loop runs at most 180 steps. If the volley has not finished by then,
            // Assert.True(done) below fails.
            for (var i = 0; i < 180 && !done; i++)
            {
                EngineHost.Step();
                foreach (var bullet in UnityEngine.Object.FindObjectsOfType<BulletController>().Where(b => !seen.ContainsKey(b)))
                {
                    // Multiplying by 60 turns one frame's distance into units per second, which
                    // holds when one step is a sixtieth of a second.
                    seen[bullet] = new Vector2(bullet.transform.eulerAngles.z, bullet.transform.position.magnitude * 60);
                }
            }

            Assert.True(done);
            Assert.Equal(count, seen.Count);
            Assert.All(seen.Values, b => Assert.InRange(b.y, minSpeed - 0.01f, maxSpeed + 0.01f));
            // The angle's offset from the centre is wrapped into -180 to 180 before its size is
            // taken, and the +540 keeps C#'s remainder positive. For example, 345 with centre 0
            // gives (345 + 540) % 360 = 165, and 165 minus 180 is -15. Its size is 15, within a
            // spread of 30.
            Assert.All(seen.Values, b => Assert.InRange(Math.Abs(((b.x - centre) % 360 + 540) % 360 - 180), 0, spread + 0.01f));
            if (angles != null)
            {
                // Angles are rounded, wrapped by % 360 and sorted with repeats kept, so "140 140"
                // means two bullets at that angle.
                Assert.Equal(angles, string.Join(" ", seen.Values.Select(b => (int)Math.Round(b.x) % 360).OrderBy(a => a)));
            }
        }
    }
}
