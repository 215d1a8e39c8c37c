/*
 * Fires LHFIRE bullets in N-way lines from a coroutine run on the owning character. Shot starts
 * ShotCoroutine, which walks Data.BulletNum bullets in groups of ExtraData.WayNum, waiting
 * NextLineDelay between groups. For each index it fetches one, two or four pooled LHFIREController
 * objects through GetLHFIRE and fires them by calling their own Shot with an angle and a flag. The
 * inherited IsShooting flag blocks overlapping volleys. It is set here, and a run that passes the
 * checks ends with FinishedShot.
 */
using System.Collections;

using Brivenex.AC.Common;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Helper;
using Brivenex.AC.Model;
using Brivenex.AC.Model.ShotModel;
using Brivenex.AC.Interface;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	public class LHFIREShotService : ShotBasicService
	{
		/// <summary>
		/// N-way settings held on the model: the constructor stores this same instance on
		/// data.ExtraData, so other services built on that model see changes to it.
		/// </summary>
		protected NwayShotExtraModel ExtraData;

		#region ctor

		public LHFIREShotService(ICharBasicController charBasic, ITransformService transformService, RangeCombatModel data)
			: base(charBasic, transformService, data)
		{
			// Creates extra data for the shot type only when the model has none yet, and keeps it
			// on the model; the as cast gives null when the stored object is not an
			// NwayShotExtraModel.
			ExtraData = (data.ExtraData ?? (data.ExtraData = ShotHelper.GetShotExtraData(data.ShotType))) as NwayShotExtraModel;
		}

		#endregion ctor


		#region ShotBasicService overrider methods

		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			CharBasic.StartCoroutine(ShotCoroutine(bulletPos, baseAngle));
		}

		private IEnumerator ShotCoroutine(Vector3 bulletPos, float ang)
		{
			// Validation runs before the busy check, so a misconfigured model logs this warning
			// even while another volley is running.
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
					// Reached when a full line has fired. For example, WayNum 3 and BulletNum 7
					// give indexes 0,1,2 then 0,1,2 then 0, with a wait before the second and
					// third lines but none after the last bullet.
					wayIndex = 0;

					// 次のラインまでの待ち時間
					if (0.0f < ExtraData.NextLineDelay) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(ExtraData.NextLineDelay));
				}

				// 複数の方向に発射
				if (Data.FourDirectionAim)
				{
					// Four bullets share one way angle; a null bullet only ends this inner loop,
					// and the outer loop goes on to the next index.
					for (int j = 0; j < 4; j++)
					{
						// 実体化
						var bullet = GetLHFIRE(bulletPos, TransformService.Rotation);
						if (bullet == null) break;

						// Even way counts start half a gap below CenterAngle: CenterAngle 90 and
						// BetweenAngle 20 give base 80 for WayNum 4 but 90 for WayNum 3.
						float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
						float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);

						// The second argument is true only for j 1; j 2 and j 3 fire 90 degrees
						// above and below the way angle.
						if (j == 0)
						{
							bullet.Shot(angle, false);
						}
						else if (j == 1)
						{
							bullet.Shot(angle, true);
						}
						else if (j == 2)
						{
							bullet.Shot(angle + 90, false);
						}
						else if (j == 3)
						{
							bullet.Shot(angle - 90, false);
						}
					}
				}
				else if (Data.DoubleAim)
				{
					for (int j = 0; j < 2; j++)
					{
						// 実体化
						var bullet = GetLHFIRE(bulletPos, TransformService.Rotation);
						if (bullet == null) break;

						float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
						float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);

						if (j == 0)
						{
							// 反転処理
							bullet.Shot(angle, false);
						}
						else
						{
							// 反転処理
							bullet.Shot(angle, true);
						}
					}
				}
				else
				{
					// 実体化
					var bullet = GetLHFIRE(bulletPos, TransformService.Rotation);
					// Here break leaves the whole volley, yet FinishedShot below still runs.
					if (bullet == null) break;

					float baseAngle = (ExtraData.WayNum % 2 == 0) ? ExtraData.CenterAngle - ExtraData.BetweenAngle / 2 : ExtraData.CenterAngle;
					float angle = UbhUtil.GetShiftedAngle(wayIndex, baseAngle, ExtraData.BetweenAngle);
					bullet.Shot(angle, Data.InvertAim);
				}

				wayIndex++;
			}

			// 終了処理
			FinishedShot();
		}


		// 弾オブジェクト取得
		protected LHFIREController GetLHFIRE(Vector3 position, Quaternion rotation, bool forceInstantiate = false)
		{
			if (Data.LHFIREPrefab == null) return null;
			// 弾実体化
			var isInstance = false;
			// The pool spawns at the caller's offset added to the owner's position;
			// forceInstantiate is handed straight to the pool.
			var go = SingletonMonoBehaviour<BulletObjectPool>.Instance.GetGameObject(Data.LHFIREPrefab, TransformService.Position + position, rotation, ref isInstance, forceInstantiate);

			if (go == null) return null;

			// 弾コントローラ取得・アタッチ
			LHFIREController ctrl = go.GetComponent<LHFIREController>();
			// A pooled object may lack the controller, so one is added when missing.
			if (ctrl == null) ctrl = go.AddComponent<LHFIREController>();

			// 攻撃力を設定
			ctrl.Attack = Data.Attack;

			
			// 発射者Tagセット
			ctrl.tag = base.CharBasic.Tag;
			// Attack, tag and uniform scale are written on every fetch, so a reused object picks
			// up the current model values.
			go.gameObject.transform.localScale = new Vector3(Data.BulletScale, Data.BulletScale, Data.BulletScale);
			

			return ctrl;
		}

		#endregion // ShotBasicService overrider methods
	}
}
