/*
 * Fires BulletNum bullets in rows of WayNum. Each row is spread around CenterAngle with
 * BetweenAngle gaps, and each bullet moves in a sine wave shaped by WaveSpeed and WaveRangeSize.
 * Shot starts a coroutine on the owning character. That coroutine sets IsShooting, waits
 * NextLineDelay between rows and ends with FinishedShot. The extra settings come from the model,
 * which creates them from ShotType when they are absent.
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
    /// N-way状の角度へ向けてサイン波動きのプレーンアタックさせるショット。
    /// </summary>
    public class SinWaveBulletNwayShotService : ShotBasicService
    {
        protected SinWaveShotExtraModel ExtraData;

        /// <param name="charBasic">このサービスを所有するキャラクタのコントローラ</param>
        /// <param name="transformService"></param>
        /// <param name="data">射撃に使うデータ</param>
        public SinWaveBulletNwayShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
            // Stores newly created extra data back into the model, so later services built on the
            // same model reuse it. The as-cast yields null if the model holds a different
            // extra-data type.
            this.ExtraData = ((data.ExtraData) ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as SinWaveShotExtraModel;
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            this.CharBasic.StartCoroutine(this.ShotCoroutine(bulletPos, baseAngle));
        }

        private IEnumerator ShotCoroutine(Vector3 bulletPos, float ang = 0)
        {
            // Zero or negative bullet count, speed or way count logs a warning and exits before
            // IsShooting is set.
            if (this.Data.BulletNum <= 0 || this.Data.BulletSpeed <= 0.0f || this.ExtraData.WayNum <= 0)
            {
                Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed or WayNum is not set.");
                yield break;
            }
            // A second call during a volley exits without firing.
            if (this.IsShooting)
            {
                yield break;
            }
            this.IsShooting = true;

            var wayIndex = 0;
            for (var shotedCount = 0; shotedCount < this.Data.BulletNum; shotedCount++)
            {
                // Row wrap example: with WayNum 3 and BulletNum 7, bullets 0 to 2 form the first
                // row. The delay then runs, bullets 3 to 5 form the second row, and bullet 6
                // starts a third row.
                if (this.ExtraData.WayNum <= wayIndex)
                {
                    wayIndex = 0;
                    if (0.0f < this.ExtraData.NextLineDelay)
                    {
                        yield return this.CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(this.ExtraData.NextLineDelay));
                    }
                }
                var bullet = this.GetBullet(bulletPos, this.TransformService.Rotation);
                if (bullet == null)
                {
                    // When no bullet is available the loop ends early, but FinishedShot still runs
                    // below and clears IsShooting.
                    break;
                }

                // An even way count shifts the base by half a gap so the row straddles
                // CenterAngle. For example, WayNum 4, BetweenAngle 10 and CenterAngle 0 give a
                // base of -5.
                var baseAngle = this.ExtraData.WayNum % 2 == 0 ? this.ExtraData.CenterAngle - (this.ExtraData.BetweenAngle * 0.5f) : this.ExtraData.CenterAngle;
                var angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, this.ExtraData.BetweenAngle);
                // The caller's ang is added on top of the row angle for every bullet.
                this.ShotBullet(bullet, this.Data.BulletSpeed, angle + ang, this.Data.AccelerationSpeed, this.Data.AccelerationTurn
                    , wave: true, waveSpeed: this.ExtraData.WaveSpeed, waveRangeSize: this.ExtraData.WaveRangeSize);

                wayIndex++;
            }

            this.FinishedShot();
        }
    }
}
