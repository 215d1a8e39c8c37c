/*
 * Fires Data.BulletNum bullets in random order, with random speed, angle and spacing, from a
 * coroutine on the owning character. A list of bullet ids is drained one random entry at a time.
 * With EvenlyDistribute, the drawn id fixes which quarter of the angle range the bullet lands in,
 * so each quarter gets a set share while the firing order stays shuffled.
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
	public class RandomShotService : ShotBasicService
	{
		protected RandomShotExtraModel ExtraData;

		#region ctor

		public RandomShotService(ICharBasicController charBasic
								 , ITransformService transformService
								 , RangeCombatModel data
								 )
			: base(charBasic, transformService, data
				  )
		{
			ExtraData = (data.ExtraData ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as RandomShotExtraModel;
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

			// 弾丸数分リスト作成
			var numList = new List<int>();
			for (var i = 0; i < Data.BulletNum; i++)
			{
				numList.Add(i);
			}

			// リストが0になるまで実行
			while (0 < numList.Count)
			{
				// 弾数のリストからインデックスをランダムに決めてリスト内から要素を削除
				int index = UnityEngine.Random.Range(0, numList.Count);
				// 弾丸の実体化
				var bullet = GetBullet(bulletPos, TransformService.Rotation);
				if (bullet == null) break;

				// ランダムに決めた速度
				float bulletSpeed = UnityEngine.Random.Range(ExtraData.RandomSpeedMin, ExtraData.RandomSpeedMax);

				// ランダムに決めた値と値の間にする処理
				float minAngle = ExtraData.RandomCenterAngle - ExtraData.RandomRangeSize / 2;
				float maxAngle = ExtraData.RandomCenterAngle + ExtraData.RandomRangeSize / 2;

				float angle = 0;
				// 方向ごとに均等に弾を発射するなら下のコードを実行
				if (ExtraData.EvenlyDistribute)
				{
					// 一方向に発射する弾数
					var oneDirectionNum = Mathf.Ceil(Data.BulletNum / 4.0f);

					// 現在の4分割された角度
					var quarterIndex = Mathf.Floor((float)numList[index] / oneDirectionNum);

					// 1度に発射できる角度の最大値 / 4
					var quarterAngle = Mathf.Abs(maxAngle - minAngle) / 4;

					angle = UnityEngine.Random.Range(minAngle + quarterAngle * quarterIndex, minAngle + quarterAngle * (quarterIndex + 1));
				}
				else
				{
					angle = UnityEngine.Random.Range(minAngle, maxAngle);
				}

				ShotBullet(bullet, bulletSpeed, angle + baseAngle, Data.AccelerationSpeed, Data.AccelerationTurn);
				// An id leaves the list only after its bullet is fired; the count check below then
				// skips the wait after the last bullet.
				numList.RemoveAt(index);

				//ランダムに決めた時間値分待つ
				if (0 < numList.Count && 0 <= ExtraData.RandomDelayMin && 0 < ExtraData.RandomDelayMax)
				{
					float waitTime = UnityEngine.Random.Range(ExtraData.RandomDelayMin, ExtraData.RandomDelayMax);
					yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(waitTime));
				}
			}
			// 終了処理
			FinishedShot();
		}


		#endregion // ShotBasicService overrider methods
	}
}
