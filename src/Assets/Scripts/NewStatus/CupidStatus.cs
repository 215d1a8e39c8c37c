/*
 * Each successful Do spawns one HP-type soul at the owner's current position through
 * GameFactory.CreateSoul, passing 10. Undo adds nothing beyond the inherited DurationStatus
 * cleanup, which removes the status from the owner's StatusManager.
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
    /// 丘比特状态，生成回复生命的魂
    /// </summary>
    [Serializable]
    public class CupidStatus : ProbabilityStatus
    {
        #region Override Methods

        public CupidStatus(float time)
        {
            Duration = time;
            StatusType = StatusType.Cupid;
        }

        public override bool Do()
        {
            bool bRes = base.Do();
            if (bRes)
            {
                GameFactory.CreateSoul(_charBasicCtrl.transform.position, SoulType.HP, 10);
            }
            return bRes;
        }

        public override void Undo()
        {
            base.Undo();
        }
        #endregion
    }
}
