/*
 * Fires a random spread of bullets around the caller's baseAngle from a coroutine on the owning
 * character. Unlike the other services, it takes a RandomSpiralShotExtraModel for the fixed
 * PlayerRandomSprial type instead of the model's ExtraData and sets its spread to 60 degrees.
 * Data.PengHuBulletNum rounds are fired with a random wait between them. Each round fires one, two
 * or four bullets, each with its own random speed and angle, through GetBullet and ShotBullet. The
 * run is guarded by IsShooting and closed by FinishedShot.
 */
using System.Collections;

using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	public class PlayerRandomSpiralShotService : ShotBasicService
	{
		protected RandomSpiralShotExtraModel ExtraData;

		#region ctor

		public PlayerRandomSpiralShotService(ICharBasicController charBasic
												   , ITransformService transformService
												   , RangeCombatModel data
												   )
			: base(charBasic, transformService, data
				  )
		{
			// The result is not written to data.ExtraData, and the 60 set below keeps angles
			// within 30 degrees on either side of baseAngle.
			ExtraData = ShotHelper.GetShotExtraData(RangeShotType.PlayerRandomSprial) as RandomSpiralShotExtraModel;

			//左右の展開角度ごとの誤差
			ExtraData.RandomRangeSize = 60;
		}

		#endregion // ctor


		#region ShotBasicService overrider methods

		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
		}

		private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
		{
			// The count comes from PengHuBulletNum, not BulletNum, and Data.BulletSpeed is not
			// checked here.
			if (Data.PengHuBulletNum <= 0 || ExtraData.RandomSpeedMin <= 0 || ExtraData.RandomSpeedMax <= 0)
			{
				Debug.LogWarning("Cannot shot because BulletNum or RandomSpeedMin or RandomSpeedMax is not set.");
				yield break;
			}

			// Shot処理の同時実行禁止
			if (IsShooting) yield break;
			IsShooting = true;

			for (var i = 0; i < Data.PengHuBulletNum; i++)
			{

				// ランダムに決めた時間値分待つ
				if (0 < i && 0 <= ExtraData.RandomDelayMin && 0 < ExtraData.RandomDelayMax)
				{
					// Float Random.Range includes both ends; the wait is skipped before the first
					// round and whenever RandomDelayMax is not positive.
					float waitTime = UnityEngine.Random.Range(ExtraData.RandomDelayMin, ExtraData.RandomDelayMax);
					yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(waitTime));
				}

				// 複数の方向に発射
				if (Data.FourDirectionAim)
				{
					for (int j = 0; j < 4; j++)
					{
						// 弾丸の実体化
						var bullet = GetBullet(bulletPos, TransformService.Rotation);
						if (bullet == null) break;





						// パターン1 スピードが違う弾幕
						float bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

						// Speed was drawn from BulletSpeed minus RandomSpeedMin to BulletSpeed
						// plus RandomSpeedMax, so 10, 2 and 3 give 8 to 13. StartAngle is
						// overwritten with baseAngle for every bullet.
						ExtraData.StartAngle = baseAngle;

						// ランダムに決めた値と値の間にする処理
						float centerAngle = ExtraData.StartAngle;
						// RandomRangeSize 60 makes minAngle baseAngle - 30 and maxAngle baseAngle
						// + 30.
						float minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
						float maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
						float angle = UnityEngine.Random.Range(minAngle, maxAngle);
						// Each of the four bullets draws its own angle and speed, then adds 0, 90,
						// 180 or 270 degrees.
						if (j == 0)
						{
							ShotBullet(bullet, bulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else if (j == 1)
						{
							ShotBullet(bullet, bulletSpeed, angle + 90, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else if (j == 2)
						{
							ShotBullet(bullet, bulletSpeed, angle + 180, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else if (j == 3)
						{
							ShotBullet(bullet, bulletSpeed, angle + 270, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
					}
				}
				else if (Data.DoubleAim)
				{
					for (int j = 0; j < 2; j++)
					{
						// 弾丸の実体化
						var bullet = GetBullet(bulletPos, TransformService.Rotation);
						if (bullet == null) break;





						// パターン1 スピードが違う弾幕
						float bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

						ExtraData.StartAngle = baseAngle;

						// ランダムに決めた値と値の間にする処理
						float centerAngle = ExtraData.StartAngle;
						float minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
						float maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
						float angle = UnityEngine.Random.Range(minAngle, maxAngle);
						if (j == 0)
						{
							// 反転処理
							Data.InvertAim = !Data.InvertAim;
						}
						else
						{
							// 反転処理
							Data.InvertAim = !Data.InvertAim;
						}

						ShotBullet(bullet, bulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn);
					}
				}
				else
				{
					// 弾丸の実体化
					var bullet = GetBullet(bulletPos, TransformService.Rotation);
					// This break ends the remaining rounds; FinishedShot still runs.
					if (bullet == null) break;





					// パターン1 スピードが違う弾幕
					float bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

					ExtraData.StartAngle = baseAngle;

					// ランダムに決めた値と値の間にする処理
					float centerAngle = ExtraData.StartAngle;
					float minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
					float maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
					float angle = UnityEngine.Random.Range(minAngle, maxAngle);
					ShotBullet(bullet, bulletSpeed, angle, Data.AccelerationSpeed, Data.AccelerationTurn);
				}
			}
			// 終了処理
			FinishedShot();
		}


		#endregion // ShotBasicService overrider methods




	}
}
