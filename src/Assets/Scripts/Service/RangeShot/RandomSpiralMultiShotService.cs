/*
 * Fires bullets in rotating rings with random jitter from a coroutine on the owning character.
 * Data.BulletNum bullets are grouped into rounds of SpiralWayNum evenly spaced ways. Each new
 * round waits a random time and turns by ShiftAngle, and every bullet gets a random speed and an
 * angle within RandomRangeSize of its way. Overlap is blocked by IsShooting, and FinishedShot
 * closes the run.
 */
using System.Collections;
using System.Collections.Generic;

using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	public class RandomSpiralMultiShotService : ShotBasicService
	{
		protected RandomSpiralShotExtraModel ExtraData;

		#region ctor

		public RandomSpiralMultiShotService(ICharBasicController charBasic
												   , ITransformService transformService
												   , RangeCombatModel data
												   )
			: base(charBasic, transformService, data
				  )
		{
			// Takes the model's ExtraData, creating and storing it first if absent; a stored
			// object of another type makes this null.
			ExtraData = (data.ExtraData ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as RandomSpiralShotExtraModel;
		}

		#endregion // ctor


		#region ShotBasicService overrider methods

		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
		}

		private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
		{
			if (Data.BulletNum <= 0 || ExtraData.RandomSpeedMin <= 0 || ExtraData.RandomSpeedMax <= 0 || ExtraData.SpiralWayNum <= 0)
			{
				Debug.LogWarning("Cannot shot because BulletNum or RandomSpeedMin or RandomSpeedMax or SpiralWayNum is not set.");
				yield break;
			}

			// Shot処理の同時実行禁止
			if (IsShooting) yield break;
			IsShooting = true;

			// Gap between ways, for example 90 degrees for SpiralWayNum 4.
			float wayAngle = 360.0f / ExtraData.SpiralWayNum;

			int wayIndex = 0;
			for (var i = 0; i < Data.BulletNum; i++)
			{

				// ウェイインデックスが定義値以上Wayを増やす Wayごとの処理
				if (ExtraData.SpiralWayNum <= wayIndex)
				{
					// Random waits happen only between rounds, never before the first bullet.
					wayIndex = 0;

					// ランダムに決めた時間値分待つ
					if (0 <= ExtraData.RandomDelayMin && 0 < ExtraData.RandomDelayMax)
					{
						float waitTime = UnityEngine.Random.Range(ExtraData.RandomDelayMin, ExtraData.RandomDelayMax);
						yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(waitTime)); ;
					}
				}



				// 弾丸の実体化
				var bullet = GetBullet(bulletPos, TransformService.Rotation);
				if (bullet == null) break;





				// パターン2 スピードがランダム弾幕
				float bulletSpeed = UnityEngine.Random.Range(ExtraData.RandomSpeedMin + Data.BulletSpeed, ExtraData.RandomSpeedMax + Data.BulletSpeed);

				// ランダムに決めた値と値の間にする処理
				float centerAngle = ExtraData.StartAngle + wayAngle * wayIndex + ExtraData.ShiftAngle * Mathf.Floor((float)(i / ExtraData.SpiralWayNum));
				float minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
				float maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
				float angle = UnityEngine.Random.Range(minAngle, maxAngle);

				ShotBullet(bullet, bulletSpeed, angle + baseAngle, Data.AccelerationSpeed, Data.AccelerationTurn);


				wayIndex++;
			}

			// 終了処理
			FinishedShot();
		}

		#endregion // ShotBasicService overrider methods
	}
}
