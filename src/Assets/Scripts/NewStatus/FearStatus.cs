/*
 * Inverts a character's movement and stops its ranged combat, for three seconds by default. Do
 * sets both switches and attaches an effect loaded by name. Undo reverses both switches and
 * destroys the effect before the DurationStatus cleanup removes the status from the owner's
 * StatusManager. The DurationStatus countdown triggers that Undo when Duration runs out.
 */
using UnityEngine;
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 恐惧状态
    /// </summary>
    [Serializable]
    public class FearStatus : ProbabilityStatus
    {
        #region Override Methods

        public FearStatus()
        {
            StatusType = StatusType.Fear;
            // Overrides the 6-second default from StatusBase.
            Duration = 3f;
        }

        public override bool Do()
        {
            bool bRes = base.Do();
            if (bRes)
            {

                IMoveService moveService = _charBasicCtrl.ServiceLocator.GetInstance<IMoveService>();
                if (moveService != null)
                {
                    moveService.Data.InvertMove = true;
                }
                IRangeCombatService rangeCombatService = _charBasicCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
                if (rangeCombatService != null)
                {
                    rangeCombatService.CanRun = false;
                }
                if (effect == null)
                {
                    // Loading runs asynchronously on the owner's coroutine runner, so effect stays
                    // null until OnLoaded runs.
                    _charBasicCtrl.StartCoroutine(BaseLoader.Instance.Load("Monster angle", OnLoaded));
                }
            }
            return bRes;
        }

        private void OnLoaded(GameObject o)
        {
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
                rangeCombatService.CanRun = true;
            }
            // The implicit bool conversion of a UnityEngine.Object is false for both null and
            // already-destroyed objects, so destroyed effects are skipped.
            if (effect)
            {
                GameObject.Destroy(effect);
            }
            base.Undo();
        }

        #endregion

        #region FIELD

        private GameObject effect;

        #endregion
    }
}
