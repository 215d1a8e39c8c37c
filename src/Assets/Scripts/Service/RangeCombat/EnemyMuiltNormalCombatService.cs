/*
 * Runs an enemy's main ranged attack alongside extra attached shot services. Each attached service
 * runs in its own coroutine loop with its own cooling time. The constructor builds one shot
 * service per extra data entry through reflection and starts one coroutine per service on the
 * character. A flag shared by all attached services pauses every loop while an attached shot is in
 * progress. The main loop in ExecuteCoroutine is also paused by IsShotting, and one Valid grant
 * can be consumed by any loop.
 */
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Model;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brivenex.AC.Service.RangeCombat
{
    public class EnemyMuiltNormalCombatService : RangeCombatBasicService {
        #region 属性
        private bool _isMuiltShoting;
        private bool _isCombating;
        #endregion

        #region parameters
        private readonly List<IRangeShotService> _shotServices;
        #endregion

        private readonly List<RangeCombatModel> _muiltRangeData;

        public EnemyMuiltNormalCombatService(ICharBasicController charBasic, RangeCombatModel rangeCombat,List<RangeCombatModel> muiltRangeData) : base(charBasic, rangeCombat) {
            _muiltRangeData = muiltRangeData;
            _shotServices = new List<IRangeShotService>();
            InitialAttachShot(muiltRangeData);
        }

        /// <summary>
        /// enemy can shot? if enemy can shot you have to wait his cooling
        /// 敌人是否可以射击,你必须等他冷却之后才能执行
        /// </summary>
        public bool Valid { get; set; }

        public bool IsSupportAnimationTrigger { get; set; }

        public override bool IsCombating {
            get { return _isCombating; }
        }


        #region 初始化
        private void InitialAttachShot(List<RangeCombatModel> muiltRangeData) {
            var argType = typeof (RangeCombatModel);
            foreach (var comdata in muiltRangeData) {
                // The concrete shot class is chosen by the entry's ShotType through the shared
                // type map.
                var shotType = ShotBasicService.ShotTypeMap[comdata.ShotType];
                var ctors = shotType.GetConstructors();
                // Only the first constructor reflection returns is used. A parameter of type
                // RangeCombatModel receives this entry, and every other parameter is fetched from
                // the character's service locator by its type.
                var ctorParam = ctors[0].GetParameters();
                var param = new object[ctorParam.Length];
                foreach (var item in ctorParam) {
                    if (item.ParameterType == argType) {
                        param[item.Position] = comdata;
                    }
                    else {
                        param[item.Position] = CharBasic.ServiceLocator.GetInstance(item.ParameterType);
                    }
                }

                var shotService = ctors[0].Invoke(param) as IRangeShotService;
                // All attached services share one flag: any preview sets it, and any finished shot
                // clears it.
                shotService.OnPreviewShot +=(o, e) => _isMuiltShoting = true;
                shotService.OnShoted += (o, e) => _isMuiltShoting = false;
                _shotServices.Add(shotService);
            }

            // The loops start at once with CharBasic as owner. Index i matches in both lists
            // because services are added in the same order as the data.
            for (var i = 0; i < _shotServices.Count; i++) {
                CharBasic.StartCoroutine(AttachFireCoroutine(i));
            }
        }
        #endregion

        /// <summary>
        /// 开始开火协程支持
        /// </summary>
        public override IEnumerator ExecuteCoroutine() {
            while (true) {
                if (!CanRun) {
                    yield return null;
                    continue;
                }
                if (ValidFire()) {
                    // Yielding the started wait suspends this loop for the main model's
                    // FiringCooling before the next check.
                    if (Fire()) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(Data.FiringCooling));
                }
                yield return null;
            }
        }

        private IEnumerator AttachFireCoroutine(int index) {
            while (true) {
                if (!CanRun) {
                    yield return null;
                    continue;
                }
                if (ValidFire()) {
                    // Each loop uses its own entry's cooling, so loop 1 waits
                    // _muiltRangeData[1].FiringCooling after firing.
                    if (AttachFire(index)) yield return CharBasic.StartCoroutine(UtilHelper.WaitForSeconds(_muiltRangeData[index].FiringCooling));
                }
                yield return null;
            }
        }

        /// <summary>
        /// Firing is blocked while the main shot or any attached shot is running.
        /// </summary>
        private bool ValidFire() {
            return !IsShotting && !_isMuiltShoting;
        }

        public override bool Fire() {
            RaiseOnReadyFired();
            // Without animation-trigger support, every attempt shoots. With it, the code waits
            // until Valid is set elsewhere and then consumes it, while RaiseOnReadyFired still
            // fires on every attempt.
            if (Valid || !IsSupportAnimationTrigger) {
                RangeShotService.Shot(Vector3.zero,0);
                Valid = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Targets the indexed attached service but shares Valid with Fire, so each grant yields
        /// only one shot across all loops.
        /// </summary>
        private bool AttachFire(int index) {
            RaiseOnReadyFired();
            if (Valid || !IsSupportAnimationTrigger) {
                _shotServices[index].Shot(Vector3.zero,0);
                Valid = false;
                return true;
            }
            return false;
        }

    }
}
