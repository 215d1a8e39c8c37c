/*
 * Fires Data.BulletNum bullets one at a time from a coroutine on the owning character, with a
 * random wait between shots. Each bullet goes at a random angle within RandomRangeSize around
 * ExtraData.StartAngle plus the caller's baseAngle, and at a random speed near Data.BulletSpeed.
 */
using System.Collections;

using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	public class RandomSpiralShotService : ShotBasicService
	{
		protected RandomSpiralShotExtraModel ExtraData;

		#region ctor

		public RandomSpiralShotService(ICharBasicController charBasic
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
			if (Data.BulletNum <= 0 || ExtraData.RandomSpeedMin <= 0 || ExtraData.RandomSpeedMax <= 0)
			{
				Debug.LogWarning("Cannot shot because BulletNum or RandomSpeedMin or RandomSpeedMax is not set.");
				yield break;
			}

			// Shot処理の同時実行禁止
			if (IsShooting) yield break;
			IsShooting = true;

			for (var i = 0; i < Data.BulletNum; i++)
			{
				// ランダムに決めた時間値分待つ
				if (0 < i && 0 <= ExtraData.RandomDelayMin && 0 < ExtraData.RandomDelayMax)
				{
					float waitTime = UnityEngine.Random.Range(ExtraData.RandomDelayMin, ExtraData.RandomDelayMax);
					yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(waitTime));
				}

				// 弾丸の実体化
				var bullet = GetBullet(bulletPos, TransformService.Rotation);
				// A null bullet ends the run; FinishedShot still runs.
				if (bullet == null) break;





				// パターン1 スピードが違う弾幕
				float bulletSpeed = UnityEngine.Random.Range(Data.BulletSpeed - ExtraData.RandomSpeedMin, Data.BulletSpeed + ExtraData.RandomSpeedMax);

				// ランダムに決めた値と値の間にする処理
				float centerAngle = ExtraData.StartAngle;
				// Speed was drawn from BulletSpeed - RandomSpeedMin to BulletSpeed +
				// RandomSpeedMax. StartAngle 0 with RandomRangeSize 40 bounds the angle to -20 to
				// 20 before baseAngle is added.
				float minAngle = centerAngle - ExtraData.RandomRangeSize / 2;
				float maxAngle = centerAngle + ExtraData.RandomRangeSize / 2;
				float angle = UnityEngine.Random.Range(minAngle, maxAngle);

				//自機依存を中心角に集約
				ShotBullet(bullet, bulletSpeed, angle + baseAngle, Data.AccelerationSpeed, Data.AccelerationTurn);



			}
			// 終了処理
			FinishedShot();
		}


		#endregion // ShotBasicService overrider methods




	}
}
