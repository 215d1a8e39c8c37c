/*
 * Freezes a character for a set time. Do switches off both the move service and the ranged combat
 * service through CanRun and tints the owner gray with false. Undo switches both back on, calls
 * SetColor with gray and true, then lets DurationStatus remove the status from the owner's
 * StatusManager. The countdown started in base.Do triggers that Undo after Duration seconds.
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
    /// 石化状态
    /// </summary>
    [Serializable]
    public class ShihuaStatus : DurationStatus
    {
        public ShihuaStatus(float time)
        {
            // Probability is set here directly because this class derives from DurationStatus
            // rather than ProbabilityStatus.
            Probability = 20;
            Duration = time;
            StatusType = StatusType.ShiHua;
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
                IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
                if (moveService != null)
                {
                    moveService.CanRun = false;
                }
                IRangeCombatService rangeCombat = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
                if (rangeCombat != null)
                {
                    rangeCombat.CanRun = false;
                }
                _charBasicCtrl.SetColor(Color.gray, false);
            }

            return _bRes;
        }

        public override void Undo()
        {            
            if (_charBasicCtrl == null)
            {
                return;
            }
            IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
            if (moveService != null)
            {
                moveService.CanRun = true;
            }
            IRangeCombatService rangeCombat = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
            if (rangeCombat != null)
            {
                rangeCombat.CanRun = true;
            }
            // The services and color are restored before base.Undo, so removal from the manager
            // comes last.
            _charBasicCtrl.SetColor(Color.gray, true);
            base.Undo();
        }
    }
}
