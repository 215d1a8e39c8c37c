/*
 * Fires a burst of PengHuBulletNum bullets, each with a random speed, a random angle inside a
 * RandomRangeSize-degree cone and a random delay before it. With FourDirectionAim, each step
 * shoots four bullets 90 degrees apart; with DoubleAim, it shoots two. Shot first aims
 * ExtraData.StartAngle at the target from CombatTargetFindingAi and refuses to fire without a
 * target. It then starts the burst coroutine, and when _Aiming is set, a second coroutine re-aims
 * every frame while IsShooting is true. IsShooting blocks overlapping bursts until FinishedShot
 * ends the current one.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;
using Brivenex.AC.Service.AI;
using System;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
    public class FatherRednaxelaRandomSprialShotService : ShotBasicService
    {
        protected RandomSpiralShotExtraModel ExtraData;
        private CombatTargetFindingAi _combatTargetFinding;
        public bool _Aiming;
        public FatherRednaxelaRandomSprialShotService(ICharBasicController charBasic
                                        , ITransformService transformService, CombatTargetFindingAi combatTargetFinding, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
            _combatTargetFinding = combatTargetFinding;
            ExtraData = ShotHelper.GetShotExtraData(RangeShotType.FatherRednaxelaRandomSprial) as RandomSpiralShotExtraModel;
            // Fixes the cone at 60 degrees, which is 30 degrees either side of the centre angle.
            ExtraData.RandomRangeSize = 60;
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            // A call made during a running burst is dropped, so no second burst or aiming
            // coroutine starts.
            if (IsShooting)
            {
                return;
            }
            // Runs before the target check, so when there is no target it changes nothing and the
            // warning below follows.
            AimTarget();

            if (_combatTargetFinding == null || _combatTargetFinding.TargetTransform == null)
            {
                Debug.LogWarning("Cannot shot because TargetTransform is not set.");
                return;
            }

            CharBasic.StartCoroutine(ShotCoroutine(bulletPos,baseAngle));

            if (_Aiming)
            {
                CharBasic.StartCoroutine(AimingCoroutine());
            }
        }

        private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
        {
            //计时器属性整数型变量值的验证机制
            if (Data.PengHuBulletNum <= 0 || ExtraData.RandomSpeedMin <= 0 || ExtraData.RandomSpeedMax <= 0)
            {
                Debug.LogWarning("Cannot shot because BulletNum or RandomSpeedMin or RandomSpeedMax is not set.");
                yield break;
            }

            if (IsShooting)
            {
                yield break;
            }
            // Set before the first yield, so Shot calls made during the burst return early at its
            // own IsShooting check.
            IsShooting = true;

            var bulletCount = 0;

            while (bulletCount < Data.PengHuBulletNum)
            {
                //子弹随机发射间隔时间
                if (0 < bulletCount && 0 <= ExtraData.RandomDelayMin && 0 < ExtraData.RandomDelayMax)
                {
                    // Skipped before the first bullet, and only applied when the minimum is at
                    // least 0 and the maximum is above 0.
                    var waitTime = UnityEngine.Random.Range(ExtraData.RandomDelayMin, ExtraData.RandomDelayMax);
                    yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(waitTime));
                }
                if (Data.FourDirectionAim)
                {
                    var dirIndex = 0;
                    while (dirIndex < 4)
                    {
                        // A null bullet ends only this step's inner loop. The burst carries on and
                        // the step still counts toward PengHuBulletNum.
                        var bullet = GetBullet(bulletPos, TransformService.Rotation);
                        if (bullet == null)
                        {
                            break;
                        }
                        //获得子弹随机速度
                        var bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

                        //获得子弹随机角度
                        ExtraData.StartAngle = baseAngle;
                        // In this branch the centre is reset to baseAngle, which discards any
                        // angle set by AimTarget. For example, a baseAngle of 90 gives a random
                        // angle in [60, 120], and each bullet then adds 0, 90, 180 or 270 to it.
                        var centerAngle = ExtraData.StartAngle;
                        var minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
                        var maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
                        var angle = UnityEngine.Random.Range(minAngle, maxAngle);        
                        if(dirIndex == 0)
                        {
                            ShotBullet(bullet, bulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn);
                        }
                        else if (dirIndex == 1)
                        {
                            ShotBullet(bullet, bulletSpeed, angle + 90, Data.AccelerationSpeed, Data.AccelerationTurn);
                        }
                        else if (dirIndex == 2)
                        {
                            
                            ShotBullet(bullet, bulletSpeed, angle + 180, Data.AccelerationSpeed, Data.AccelerationTurn);
                        }
                        else if (dirIndex == 3)
                        {
                           
                            ShotBullet(bullet, bulletSpeed, angle + 270, Data.AccelerationSpeed, Data.AccelerationTurn);
                        }
                        dirIndex++;
                    }
                }
               
                else if (Data.DoubleAim)
                {
                    var dirIndex = 0;
                    while (dirIndex < 2)
                    {
                        var bullet = GetBullet(bulletPos, TransformService.Rotation);
                        if (bullet == null)
                        {
                            break;
                        }
                        //获得子弹随机速度
                        var bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

                        //获得子弹随机角度
                        ExtraData.StartAngle = baseAngle;
                        var centerAngle = ExtraData.StartAngle;
                        var minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
                        var maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
                        var angle = UnityEngine.Random.Range(minAngle, maxAngle);

                      
                        if (dirIndex == 0)
                        {
                            // Data.InvertAim is flipped before each of the pair, so the first
                            // bullet goes out with the flipped value and the second with the
                            // original. After the pair, the model is back where it started.
                            Data.InvertAim = !Data.InvertAim;
                            
                        }
                        else
                        {
                            Data.InvertAim = !Data.InvertAim;
                        }
                        ShotBullet(bullet, bulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn);
                        dirIndex++;
                    }
                }
                else
                {
                    var bullet = GetBullet(bulletPos, TransformService.Rotation);
                    if (bullet == null)
                    {
                        // Unlike the inner loops, this break ends the whole burst and goes
                        // straight to FinishedShot.
                        break;
                    }
                    //获得子弹随机速度
                    var bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

                    //获得子弹随机角度
                    var centerAngle = ExtraData.StartAngle;
                    // Here the centre is the aimed StartAngle, and baseAngle is added on top. For
                    // example, a StartAngle of 45 and a baseAngle of 0 give an angle in [15, 75].
                    var minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
                    var maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
                    var angle = UnityEngine.Random.Range(minAngle, maxAngle);
                    ShotBullet(bullet, bulletSpeed, baseAngle + angle, Data.AccelerationSpeed, Data.AccelerationTurn);
                }
                bulletCount++;
            }

            FinishedShot();
        }

        private void AimTarget()
        {
            if (_combatTargetFinding != null && _combatTargetFinding.TargetTransform != null)
            {
                // Sets the centre of the cone to the z angle from this shooter's transform to the
                // target.
                ExtraData.StartAngle = UtilHelper.GetZangleFromTransformPosition(TransformService, _combatTargetFinding.TargetTransform);
            }
        }

        private IEnumerator AimingCoroutine()
        {
            // Stops once _Aiming is cleared or the burst ends. Yielding 0 waits a single frame
            // between re-aims.
            while (_Aiming)
            {
                if (!IsShooting)
                {
                    yield break;
                }
                AimTarget();
                yield return 0;
            }
        }
    }
}
