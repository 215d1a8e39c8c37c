/*
 * Runs a status for Duration seconds. Do zeroes the elapsed counter and, when Duration is
 * positive, starts a coroutine that adds Timer.Instance.DeltaTime each frame and calls Undo once
 * the total reaches Duration. Undo then removes this status from the owner's StatusManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 持续一段时间的状态
    /// </summary>
    [Serializable]
    public class DurationStatus : StatusBase
    {
        private float elapsedTime;

        public DurationStatus()
        {
        }

        public override void Reset()
        {
            elapsedTime = 0;
        }

        public override bool Do()
        {
            // elapsedTime is shared with any countdown already running on this instance, so a
            // second Do restarts that countdown from zero as well.
            Reset();
            // A Duration of 0 or less starts no countdown, so the status ends only when Undo is
            // called by another caller.
            if (Duration > 0)
            {
                BrivenexCoroutine.StartIE(UndoEnum());
            }
            return base.Do();
        }

        public override void Undo()
        {
            base.Undo();
            if (_charBasicCtrl != null)
            {
                StatusManager mgr = _charBasicCtrl.GetComponent<StatusManager>();//状态管理,如果自然过完状态delta,则需要移除
                if (mgr != null)
                {
                    mgr.RemoveStatus(this);
                }
            }

        }

        IEnumerator UndoEnum()
        {
            while (elapsedTime < Duration)
            {
                elapsedTime += Timer.Instance.DeltaTime;
                yield return null;
            }
            Undo();
        }

    }
}
