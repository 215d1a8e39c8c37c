/*
 * Fires bullets in N-way fans from a coroutine on the owning character. Data.BulletNum bullets are
 * spread over lines of ExtraData.WayNum ways, with NextLineDelay between lines, and each way slot
 * fires one, two or four bullets through the inherited GetBullet and ShotBullet. ExtraData is the
 * object stored on the model and is read for every bullet, so a subclass can move CenterAngle
 * during a volley and later bullets use the new value. IsShooting blocks overlapping volleys and
 * FinishedShot closes each one.
 */
using System.Collections;

using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	public class NwayShotService : ShotBasicService
	{
		protected NwayShotExtraModel ExtraData;

		#region ctor

		public NwayShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
			: base(charBasic, transformService, data)
		{
			// Creates extra data for the shot type only when the model lacks it and stores it
			// there; a stored object of another type makes this null.
			ExtraData = (data.ExtraData ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as NwayShotExtraModel;
		}

		#endregion // ctor


		#region ShotBasicService overrider methods

		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
		}

		private IEnumerator ShotCoroutine(Vector3 bulletPos, float ang)
		{
			// Validation comes before the busy check, so bad settings warn even during a running
			// volley.
			if (Data.BulletNum <= 0 || Data.BulletSpeed <= 0 || ExtraData.WayNum <= 0)
			{
				Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed or WayNum is not set.");
				yield break;
			}

			// Shot処理の同時実行禁止
			if (IsShooting) yield break;
			IsShooting = true;

			int wayIndex = 0;
			for (var i = 0; i < Data.BulletNum; i++)
			{
				// ウェイインデックスが定義値以上なら次のラインへ
				if (ExtraData.WayNum <= wayIndex)
				{
					// With WayNum 3 and BulletNum 7, the slots are 0,1,2 then 0,1,2 then 0, with a
					// NextLineDelay wait before each new line but none after the last bullet.
					wayIndex = 0;

					// 次のラインまでの待ち時間
					if (0.0f < ExtraData.NextLineDelay) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(ExtraData.NextLineDelay));
				}

				// 複数の方向に発射
				if (Data.FourDirectionAim)
				{
					for (int j = 0; j < 4; j++)
					{
						// 弾丸の実体化
						var bullet = GetBullet(bulletPos, TransformService.Rotation);
						if (bullet == null) break;

						// Even way counts start half a gap below CenterAngle: CenterAngle 0 and
						// BetweenAngle 30 give base -15 for WayNum 2 and 0 for WayNum 3.
						float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
						float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);

						if (j == 0)
						{
							// The four copies are rotated by 0, 90, 180 and 270 degrees from the
							// way angle plus the caller's angle.
							ShotBullet(bullet, Data.BulletSpeed, angle + ang, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else if (j == 1)
						{
							ShotBullet(bullet, Data.BulletSpeed, angle + ang + 90, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else if (j == 2)
						{
							ShotBullet(bullet, Data.BulletSpeed, angle + ang + 180, Data.AccelerationSpeed, Data.AccelerationTurn);
						}
						else
						{
							ShotBullet(bullet, Data.BulletSpeed, angle + ang + 270, Data.AccelerationSpeed, Data.AccelerationTurn);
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

						float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
						float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);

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
						ShotBullet(bullet, Data.BulletSpeed, angle + ang, Data.AccelerationSpeed, Data.AccelerationTurn);
					}
				}
				else
				{
					// 弾丸の実体化
					var bullet = GetBullet(bulletPos, TransformService.Rotation);
					// This break ends the volley early, while FinishedShot below still runs.
					if (bullet == null) break;

					float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
					float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);
					ShotBullet(bullet, Data.BulletSpeed, angle + ang, Data.AccelerationSpeed, Data.AccelerationTurn);
				}

				wayIndex++;
			}

			// 終了処理
			FinishedShot();
		}

		#endregion // ShotBasicService overrider methods
	}
}
