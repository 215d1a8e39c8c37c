/*
 * Fires BulletNum bullets as several spiral arms. Each ring places SpiralWayNum bullets evenly
 * around 360 degrees from StartAngle. Each later ring waits BetweenDelay and is rotated a further
 * ShiftAngle. Shot runs this as a coroutine on the owning character; IsShooting blocks overlapping
 * volleys and FinishedShot clears it.
 */
using System.Collections;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;
using Brivenex.AC.Interface.Foundation;

namespace Brivenex.AC.Service.RangeShot
{
    /// <summary>
    /// 螺旋状に発射するショット。
    /// </summary>
    public class SpiralMultiShotService : ShotBasicService
    {
        protected SpiralMultiShotExtraModel ExtraData;

        /// <param name="charBasic">このサービスを所有するキャラクタのコントローラ</param>
        /// <param name="transformService"></param>
        /// <param name="data">射撃に使うデータ</param>
        public SpiralMultiShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
            // Newly created extra data is stored back into the model, and the as-cast gives null
            // for any other extra-data type.
            this.ExtraData = ((data.ExtraData) ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as SpiralMultiShotExtraModel;
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            this.CharBasic.StartCoroutine(this.ShotCoroutine(bulletPos, baseAngle));
        }

        private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
        {
            // A zero or negative count, speed or arm count logs a warning and exits before
            // IsShooting is set.
            if (this.Data.BulletNum <= 0 || this.Data.BulletSpeed <= 0.0f || this.ExtraData.SpiralWayNum <= 0)
            {
                Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed or SpiralWayNum is not set.");
                yield break;
            }
            if (this.IsShooting)
            {
                yield break;
            }
            this.IsShooting = true;
            // Gap between arms: a SpiralWayNum of 4 gives 90 degrees.
            var spiralWayShiftAngle = 360.0f / this.ExtraData.SpiralWayNum;

            var spiralWayIndex = 0;
            for (var shotedCount = 0; shotedCount < this.Data.BulletNum; shotedCount++)
            {
                // Completing a ring resets the arm index and waits BetweenDelay before the next
                // ring. No wait happens when the delay is zero or less.
                if (this.ExtraData.SpiralWayNum <= spiralWayIndex)
                {
                    spiralWayIndex = 0;
                    if (0.0f < this.ExtraData.BetweenDelay)
                    {
                        yield return this.CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(this.ExtraData.BetweenDelay));
                    }
                }
                var bullet = this.GetBullet(bulletPos, this.TransformService.Rotation);
                if (bullet == null)
                {
                    // A missing bullet ends the volley early; FinishedShot below still clears
                    // IsShooting.
                    break;
                }

                // Worked example with StartAngle 0, SpiralWayNum 4 and ShiftAngle 15: bullet 5 is
                // arm 1 of ring 1, because the integer division 5/4 gives 1. Its angle is 0 + 90 +
                // 15 = 105, and baseAngle is added after that.
                var angle = this.ExtraData.StartAngle
                    + (spiralWayShiftAngle * spiralWayIndex) + (this.ExtraData.ShiftAngle * Mathf.Floor(shotedCount / this.ExtraData.SpiralWayNum));
                this.ShotBullet(bullet, this.Data.BulletSpeed, angle + baseAngle, this.Data.AccelerationSpeed, this.Data.AccelerationTurn);

                spiralWayIndex++;
            }

            this.FinishedShot();
        }
    }
}
