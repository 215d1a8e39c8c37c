/*
 * Makes the owner temporarily unable to take damage. Do turns off CanDamage on its DamageBehaviour
 * and starts the god-mode color update. Undo turns damage back on, cancels that update, calls
 * SetColor with red and true, and only then lets DurationStatus remove the status. The timed Undo
 * comes from the DurationStatus countdown that base.Do starts.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using UnityEngine;
using Brivenex.AC.Interface;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 上帝模式状态
    /// </summary>
    [Serializable]
    public class GodModeStatus : DurationStatus
    {
        public GodModeStatus(float time)
        {            
            Duration = time;
            StatusType = StatusType.God;
        }

        public override bool Do()
        {
            bool _bRes = base.Do();
            if (_bRes)
            {
                if (_charBasicCtrl == null)
                {
                    return false;
                }
                // A missing DamageBehaviour or PlayerGodModeBehaviour is skipped rather than
                // failing Do.
                DamageBehaviour dam = _charBasicCtrl.GetComponent<DamageBehaviour>();
                if(dam!=null)
                {
                    dam.CanDamage = false;
                }
                SetGodMode(true);
            }

            return _bRes;
        }       

        public override void Undo()
        {
            if (_charBasicCtrl == null)
            {
                return;
            }
            DamageBehaviour dam = _charBasicCtrl.GetComponent<DamageBehaviour>();
            if(dam != null)
            {
                dam.CanDamage = true;
            }
            SetGodMode(false);
            base.Undo();
        }


        /// <summary>
        /// Handles only the PlayerGodModeBehaviour and color side. It needs a non-null owner, which
        /// both Do and Undo check before calling it.
        /// </summary>
        public void SetGodMode(bool bGod)
        {
            if(bGod)
            {
                PlayerGodModeBehaviour pgmb = _charBasicCtrl.GetComponent<PlayerGodModeBehaviour>();
                if(pgmb != null)
                {
                    pgmb.UpdateColor();
                }
            }
            else
            {
                PlayerGodModeBehaviour pgmb = _charBasicCtrl.GetComponent<PlayerGodModeBehaviour>();
                if (pgmb != null)
                {
                    pgmb.CancelUpdate();
                }
                _charBasicCtrl.SetColor(Color.red, true);
            }
        }

    }
}
