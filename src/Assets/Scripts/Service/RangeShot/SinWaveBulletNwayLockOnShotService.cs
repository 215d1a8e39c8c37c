/*
 * Extends the sine-wave N-way shot by setting its CenterAngle toward the target-finding AI's
 * target before each volley. When _Aiming is set, it also re-centres the angle every frame while
 * IsShooting stays true. If there is no target, CenterAngle keeps its previous value and the shot
 * still fires. The AI service itself is read without a check, so it must be supplied.
 */
using System.Collections.Generic;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Model;
using Brivenex.AC.Interface;
using UnityEngine;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface.Foundation;

namespace Brivenex.AC.Service.RangeShot
{
    /// <summary>
    /// ターゲット座標へ向けてサイン波動きのプレーンアタックさせるショット。
    /// 事前に狙いを定めているならば途中で標的を変えないショット。
    /// </summary>
    public class SinWaveBulletNwayLockOnShotService : SinWaveBulletNwayShotService
    {
        /// <summary>
        /// ターゲット検索型のAIサービス。
        /// </summary>
        private CombatTargetFindingAi _combatTargetFinding;

        /// <summary>
        /// False locks the centre angle at fire time. True keeps it tracking the target for the
        /// rest of the volley.
        /// </summary>
        public bool _Aiming;
        /// <param name="charBasic">このサービスを所有するキャラクタのコントローラ</param>
        /// <param name="transformService"></param>
        /// <param name="combatTargetFinding">戦闘の標的を探すAIサービス</param>
        /// <param name="data">射撃に使うデータ</param>
        public SinWaveBulletNwayLockOnShotService(ICharBasicController charBasic,  ITransformService transformService, CombatTargetFindingAi combatTargetFinding, RangeCombatModel data)
            : base(charBasic, transformService, data)
        {
            this._combatTargetFinding = combatTargetFinding;
        }

        public override void Shot(Vector3 bulletPos, float baseAngle = 0)
        {
            // Checked here, before the base coroutine's own check, so that no second aiming
            // coroutine starts while a volley is running.
            if (this.IsShooting)
            {
                return;
            }

            this.AimTarget();

            base.Shot(bulletPos, baseAngle);

            if (_Aiming)
            {
                CharBasic.StartCoroutine(this.AimingCoroutine());
            }
        }

        /// <summary>
        /// AIに設定された狙いを定める。
        /// </summary>
        private void AimTarget()
        {
            if (this._combatTargetFinding.TargetTransform != null)
            {
                // Measures the angle from the shooter's own transform to the target. The base
                // coroutine reads CenterAngle again for each bullet, so later rows pick up the
                // updated value.
                this.ExtraData.CenterAngle = UtilHelper.GetZangleFromTransformPosition(this.CharBasic.TransformService, this._combatTargetFinding.TargetTransform);
            }
        }

        private IEnumerator AimingCoroutine()
        {
            while (_Aiming)
            {
                if (!this.IsShooting)
                {
                    yield break;
                }
                AimTarget();
                yield return 0;
            }
        }
    }
}
