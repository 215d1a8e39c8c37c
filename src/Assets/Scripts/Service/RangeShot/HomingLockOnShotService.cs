/*
 * Fires Data.BulletNum homing bullets one after another at the current target from
 * CombatTargetFindingAi. Each bullet is aimed at the target's angle at that moment and is given
 * the target's transform and HomingAngleRange to track it. Shot only starts the coroutine. Invalid
 * counts or speeds, or a shot already in progress, stop it before anything is fired. A lost target
 * or an unavailable bullet ends the burst early, and FinishedShot then clears it.
 */
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;
using Brivenex.AC.Service.AI;
using System.Collections;
using UnityEngine;
using Brivenex.AC.Common;

namespace Brivenex.AC.Service.RangeShot
{
    // 追踪锁定射击
    public class HomingLockOnShotService : ShotBasicService
    {
        /// <summary>
        /// A freshly constructed model, so BetweenDelay and HomingAngleRange start at the model's
        /// defaults.
        /// </summary>
        protected HomingShotExtraModel ExtraData;
        private readonly CombatTargetFindingAi _combatTargetFindingAi;
        public HomingLockOnShotService(ICharBasicController charBasic, ITransformService transformService, CombatTargetFindingAi combatTargetFindingAi, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
            _combatTargetFindingAi = combatTargetFindingAi;
            ExtraData = new HomingShotExtraModel();
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            // Shot does no IsShooting check of its own; the coroutine performs it, which drops
            // overlapping calls.
            CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
        }

        //协程方法
        private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
        {
            if (Data.BulletNum <= 0 || Data.BulletSpeed <= 0)
            {
                Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
                yield break;
            }

            if (IsShooting)
            {
                yield break;
            }
            IsShooting = true;

            var bulletCount = 0;

            while (bulletCount < Data.BulletNum)
            {
                // Applies only between bullets. With a BetweenDelay of 0, the whole burst leaves
                // in a single frame.
                if (0 < bulletCount && 0 < ExtraData.BetweenDelay)
                {
                    yield return CharBasic.StartCoroutine(UbhUtil.WaitForSeconds(ExtraData.BetweenDelay));
                }
                // The target is checked again for every bullet because it can be lost during a
                // delay. Breaking here still reaches FinishedShot.
                if (_combatTargetFindingAi.TargetTransform == null)
                {
                    break;
                }
                var bullet = GetBullet(bulletPos, TransformService.Rotation);
                if (bullet == null)
                {
                    break;
                }
                // Recomputed for every bullet, so later bullets start toward the target's new
                // position.
                var angle = UtilHelper.GetZangleFromTransformPosition(CharBasic.TransformService, _combatTargetFindingAi.TargetTransform);
                ShotBullet(bullet, Data.BulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn, true, _combatTargetFindingAi.TargetTransform.CurrentTransform, ExtraData.HomingAngleRange);

                bulletCount++;
            }

            FinishedShot();
        }
    }
}
