/*
 * Fires BulletNum bullets one at a time, each one ShiftAngle further round from StartAngle,
 * tracing a single spiral, with a BetweenDelay wait between shots. It reads its settings from
 * SpiralMultiShotExtraModel and uses the IsShooting and FinishedShot flow of ShotBasicService.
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
    public class SpiralShotService : ShotBasicService
    {
        protected SpiralMultiShotExtraModel ExtraData;

        /// <param name="charBasic">このサービスを所有するキャラクタのコントローラ</param>
        /// <param name="transformService"></param>
        /// <param name="data">射撃に使うデータ</param>
        public SpiralShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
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
            // Only bullet count and speed are validated, because this shot has no arm count.
            if (this.Data.BulletNum <= 0 || this.Data.BulletSpeed <= 0.0f)
            {
                Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
                yield break;
            }
            if (this.IsShooting)
            {
                yield break;
            }
            this.IsShooting = true;

            // The delay is skipped before the first bullet so the volley starts at once.
            var isFirstShot = true;
            for (var i = 0; i < this.Data.BulletNum; i++)
            {
                if (!isFirstShot && 0.0f < this.ExtraData.BetweenDelay)
                {
                    yield return this.CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(this.ExtraData.BetweenDelay));
                }
                var bullet = this.GetBullet(bulletPos, this.TransformService.Rotation);
                if (bullet == null)
                {
                    // A missing bullet ends the volley early; FinishedShot below still runs.
                    break;
                }

                // The angle grows linearly: StartAngle 0 with ShiftAngle 20 gives 0, 20 and 40 for
                // the first three bullets.
                var angle = this.ExtraData.StartAngle + (this.ExtraData.ShiftAngle * i);
                this.ShotBullet(bullet, this.Data.BulletSpeed, angle, this.Data.AccelerationSpeed, this.Data.AccelerationTurn);

                isFirstShot = false;
            }

            this.FinishedShot();
        }
    }
}
