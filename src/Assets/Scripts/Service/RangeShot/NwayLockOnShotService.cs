/*
 * Extends the N-way shot so its fan is centered on a target from CombatTargetFindingAi. Shot
 * refuses to start while a volley runs, points ExtraData.CenterAngle at the target, then starts
 * the base coroutine. With _Aiming set, it also starts AimingCoroutine, which re-aims every frame
 * while IsShooting holds, so later lines of the same volley follow a moving target.
 */
using System.Collections;

using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Service.AI;

using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
	/// <summary>
	/// 自機を狙い撃ち
	/// </summary>
	public class NwayLockOnShotService : NwayShotService
	{
		/// <summary>
		/// When true, the center angle keeps tracking the target during a volley instead of staying
		/// at its starting value.
		/// </summary>
		public bool _Aiming;
		private CombatTargetFindingAi _combatAi;

		#region ctor

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="charBasic"></param>
		/// <param name="transformService"></param>
		/// <param name="combatAi"></param>
		public NwayLockOnShotService(ICharBasicController charBasic, ITransformService transformService,
			CombatTargetFindingAi combatAi, RangeCombatModel data)
			: base(charBasic, transformService, data)
		{
			this._combatAi = combatAi;
		}
		#endregion // ctor


		#region ShotBasicService overrider methods

		/// <summary>
		/// 自機を狙って撃つ
		/// </summary>
		/// <param name="bulletPos"></param>
		/// <param name="baseAngle"></param>
		public override void Shot(Vector3 bulletPos, float baseAngle = 0)
		{
			// Shot処理の同時実行禁止
			if (IsShooting) return;

			// Aiming happens before the target check, so with no target the previous CenterAngle
			// is left unchanged.
			AimTarget();

			// ターゲットが設定されていない時は何もしない
			if (this._combatAi == null || this._combatAi.TargetTransform == null)
			{
				Debug.LogWarning("Cannot shot because TargetTransform is not set.");
				return;
			}

			base.Shot(bulletPos, baseAngle);

			if (this._Aiming)
			{
				// Unity runs the base coroutine up to its first yield inside base.Shot, so
				// IsShooting is already set when this loop first checks it; if the volley did not
				// start, the loop exits at once.
				CharBasic.StartCoroutine(AimingCoroutine());
			}
		}

		/// <summary>
		/// ターゲットのいる方向に中心角度を向ける
		/// </summary>
		private void AimTarget()
		{
			//自機が設定されていたら
			if (this._combatAi != null && this._combatAi.TargetTransform != null)
			{
				//中心角度を自機の方向に設定
				ExtraData.CenterAngle = UtilHelper.GetZangleFromTransformPosition(TransformService, this._combatAi.TargetTransform);
			}
		}

		/// <summary>
		/// 自機射撃が終わるまで中心角度を自機の方向により向けていく
		/// </summary>
		/// <returns></returns>
		private IEnumerator AimingCoroutine()
		{
			while (this._Aiming)
			{
				if (!IsShooting) yield break;

				AimTarget();
				yield return 0;
			}
		}

		#endregion // ShotBasicService overrider Methods
	}
}
