/*
 * Shot starts a coroutine on the character that sends BulletNum bullets out in one frame from one
 * position and rotation, spaced evenly from baseAngle, and then calls FinishedShot. A call made
 * while IsShooting is set, or with BulletNum or BulletSpeed not positive, sends nothing.
 */
using System.Collections;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
    /// <summary>
    /// 环形射击：BulletNum颗子弹等分360度同时射出
    /// </summary>
    public class CircleShotService : ShotBasicService
    {
        public CircleShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
        }

        private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle)
        {
            if (Data.BulletNum <= 0 || Data.BulletSpeed <= 0)
            {
                Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
                yield break;
            }

            if (IsShooting) yield break;
            IsShooting = true;

            // BulletNum 4 with baseAngle 10 gives angles 10, 100, 190 and 280.
            float shiftAngle = 360f / Data.BulletNum;
            for (var i = 0; i < Data.BulletNum; i++)
            {
                var bullet = GetBullet(bulletPos, TransformService.Rotation);
                // Stops at the first missing bullet, so fewer bullets may go out, but FinishedShot
                // still runs.
                if (bullet == null) break;

                ShotBullet(bullet, Data.BulletSpeed, baseAngle + shiftAngle * i, Data.AccelerationSpeed, Data.AccelerationTurn);
            }

            FinishedShot();
        }
    }
}
