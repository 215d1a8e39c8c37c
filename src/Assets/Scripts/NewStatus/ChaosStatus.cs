/*
 * Scrambles a character's controls for a set time. Do inverts both movement and aiming on the
 * owner's services and attaches a loaded effect object. Undo clears both flags, destroys the
 * effect and lets DurationStatus remove the status from the owner's StatusManager. The
 * DurationStatus countdown calls that Undo once Duration has elapsed, and SetOwner must be called
 * before Do.
 */
using UnityEngine;
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;
using Brivenex.AC.Behaviour.Grid;
using Brivenex.AC.Behaviour;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 混乱状态
    /// </summary>
    [Serializable]
    public class ChaosStatus : ProbabilityStatus
    {
        #region Override Methods

        public ChaosStatus(float time)
        {
            Duration = time;
            StatusType = StatusType.Chaos;
        }

        public override bool Do()
        {
            bool bRes = base.Do();
            if (bRes)
            {
                // Each service is optional; a missing move or combat service just skips its flag.
                IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
                if (moveService != null)
                {
                    moveService.Data.InvertMove = true;
                }
                IRangeCombatService rangeCombatService = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
                if (rangeCombatService != null)
                {
                    rangeCombatService.Data.InvertAim = true;
                }
                // Because effect is a UnityEngine.Object, a destroyed effect compares equal to
                // null here. A later Do after Undo therefore loads and attaches a fresh effect.
                if (effect == null)
                {
                    _charBasicCtrl.StartCoroutine(BaseLoader.Instance.Load("Chaos Bolt", OnLoadCompeleted));
                }

            }
            return bRes;
        }

        private void OnLoadCompeleted(GameObject o)
        {
            // Parenting with worldPositionStays set to false keeps the instance's local transform,
            // which places the effect relative to the owner.
            effect = GameObject.Instantiate((o as GameObject));
            (effect as GameObject).transform.SetParent((_charBasicCtrl as MonoBehaviour).transform, false);
        }

        public override void Undo()
        {
            IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
            if (moveService != null)
            {
                moveService.Data.InvertMove = false;
            }
            IRangeCombatService rangeCombatService = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
            if (rangeCombatService != null)
            {
                rangeCombatService.Data.InvertAim = false;
            }
            if (effect != null)
            {
                UnityEngine.Object.Destroy(effect);
            }
            base.Undo();

        }
        #endregion

        private UnityEngine.Object effect;
    }
}
