/*
 * Drives one enemy's ranged attack. The coroutine loop checks each frame that the player exists,
 * is visible and no shot is running, then calls Fire and waits FiringCooling. Shots leave from the
 * zero vector plus BulletOriOffSet at BaseAngle. They come either from Fire once Valid is granted,
 * or from OnEnemyRangeComFireedEvent through the handler the constructor subscribes.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Controller;
using Brivenex.AC.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;

namespace Brivenex.AC.Service.RangeCombat
{
    public class EnemyNormalCombatService : RangeCombatBasicService
    {
        #region 属性
        private bool _isCombating;
        private Vector3 _bulletOriOffSet=new Vector3(0f,0f,0f); //子弹偏移量  
        #endregion

        public EnemyNormalCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat) : base(charBasic, rangeCombat) {
            // The handler reads offset and angle when raised, so later changes to BulletOriOffSet
            // or BaseAngle apply to the next shot.
            OnEnemyRangeComFireed += (s, t) => RangeShotService.Shot(Vector3.zero+_bulletOriOffSet,BaseAngle);

        }

        public event EventHandler OnEnemyRangeComFireed;

        public override bool IsCombating {
            get { return _isCombating; }
        }

        #region attributes
        public Vector3 BulletOriOffSet {
            get { return _bulletOriOffSet; }
            set { _bulletOriOffSet = value; }
        }

		public float BaseAngle { get; set; }

        /// <summary>
        /// enemy can shot? if enemy can shot you have to wait his cooling
        /// 敌人是否可以射击,你必须等他冷却之后才能执行
        /// </summary>
        public bool Valid { get; set; }

        public bool IsSupportAnimationTrigger { get; set; }

        #endregion
        /// <summary>
        /// 开始开火协程支持
        /// </summary>
        public override IEnumerator ExecuteCoroutine()
        {
            while (true) {
                if (!CanRun) {
                    yield return 4;
                    continue;
                }
                if (ValidFire()) {
                    // Fire returns true in both branches, so every attempt here is followed by a
                    // FiringCooling wait, even when Valid was false and nothing was shot.
                    if (Fire()) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                }
                yield return null;
            }
        }

        //此处执行敌人攻击部分
        public override bool Fire() {
            RaiseOnReadyFired();
            // Valid is consumed so a single grant produces a single shot.
            if (Valid) {
                RangeShotService.Shot(Vector3.zero+_bulletOriOffSet,BaseAngle);
                Valid = false;
                return true;
            }
            return true;

        }

        #region Update func , Fire func and so on
        //判断是否可以射击
        bool ValidFire() {
            // The scene is searched for the player on every check, so firing stops whenever no
            // PlayerController exists or it is not visible.
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();
            if (player == null) {
                return false;
            }
            if (!player.IsVisible) {
                return false;
            }
            return !IsShotting;
        }
        #endregion

        /// <summary>
        /// Raising this fires through the constructor's handler without checking Valid or
        /// IsShotting.
        /// </summary>
        public void OnEnemyRangeComFireedEvent() {
            if (OnEnemyRangeComFireed != null) {
                OnEnemyRangeComFireed(this, System.EventArgs.Empty);
            }
        }

    }
}
