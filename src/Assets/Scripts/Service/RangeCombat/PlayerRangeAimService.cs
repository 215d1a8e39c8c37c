/*
 * Each frame it reads the right-stick axes and writes them as the aim direction of the range
 * combat service. It raises OnAimInputed whenever that direction is nonzero. While CanRun is
 * false, reading is skipped but the loop keeps running.
 */
using System;
using System.Collections;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using UnityEngine;

namespace Brivenex.AC.Service.RangeCombat {
    public class PlayerRangeAimService : ICoroutineService, IRangeAimService {

        #region private fields

        private IRangeCombatService _rangeCombatService;
        private bool _canRun = true;

        #endregion

        public PlayerRangeAimService(IRangeCombatService rangeCombatService) {
            _rangeCombatService = rangeCombatService;
        }

        public bool CanRun {
            get { return _canRun; }
            set { _canRun = value; }
        }

        public event EventHandler OnAimInputed;

        public IEnumerator ExecuteCoroutine() {
            while (true) {
                if (!CanRun) {
                    yield return null;
                    continue;
                }
                //鼠标控制方法
                float fAimAxisX = Input.GetAxis("Right-Horizontal");
                float fAimAxisY = Input.GetAxis("Right-Vertical");
                // Each axis ranges from -1 to 1 and is not normalized, so full right gives (1, 0,
                // 0) and a diagonal can exceed length 1.
                var aimDir = new Vector3(fAimAxisX, fAimAxisY, 0);
                // The direction is assigned even when zero, so releasing the stick resets AimDir
                // to zero.
                _rangeCombatService.AimDir = aimDir;

                if (aimDir != Vector3.zero && OnAimInputed != null) {
                    OnAimInputed(this, System.EventArgs.Empty);
                }
                yield return null;
            }
        }
    }
}
