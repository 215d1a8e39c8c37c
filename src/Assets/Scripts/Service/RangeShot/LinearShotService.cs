/*
 * Fires Data.BulletNum bullets one after another along a single direction, _Angle plus the
 * caller's baseAngle, from a coroutine on the owning character. It uses the inherited GetBullet
 * and ShotBullet and the IsShooting guard.
 */
using System.Collections;

using UnityEngine;

using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;

namespace Brivenex.AC.Service.RangeShot
{
	public class LinearShotService : ShotBasicService
	{
		/// <summary>
		/// Fixed firing direction in degrees; the Range attribute limits it to 0 to 360 only in the
		/// Unity inspector.
		/// </summary>
		[Range(0, 360)] public float _Angle;

		public float _BetweenDelay = 0.1f;


		#region ctor

		public LinearShotService(ICharBasicController charBasic
								 , ITransformService transformService
								 , RangeCombatModel data)
			: base(charBasic, transformService, data)
		{
		}

		#endregion // ctor


		#region ShotBasicService overrider methods

		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
		}

		private IEnumerator ShotCoroutine(Vector3 bulletPos, float baseAngle = 0)
		{
			if (Data.BulletNum <= 0 || Data.BulletSpeed <= 0)
			{
				Debug.LogWarning("Cannot shot because BulletNum or BulletSpeed is not set.");
				yield break;
			}

			// Shot処理の同時実行禁止
			if (IsShooting) yield break;
			IsShooting = true;

			for (var i = 0; i < Data.BulletNum; i++)
			{
				// 弾丸の発射間隔のため
				if (0 < i && 0.0f < _BetweenDelay) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(_BetweenDelay));

				// 実体化
				var bullet = GetBullet(bulletPos, TransformService.Rotation);
				// A missing bullet ends the burst early; FinishedShot still runs.
				if (bullet == null) break;

				ShotBullet(bullet, Data.BulletSpeed, _Angle + baseAngle, Data.AccelerationSpeed, Data.AccelerationTurn);
			}

			// 終了処理
			FinishedShot();
		}

		#endregion // ShotBasicService overrider methods
	}
}
