/*
 * A status without a countdown. Do and Undo pass straight to StatusBase, so, unlike
 * DurationStatus, nothing here schedules an Undo.
 */
using System;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 一直维持的状态
    /// </summary>
    [Serializable]
    public class ForEverStatus : StatusBase
    {
        public ForEverStatus()
        {
        }

        public override bool Do()
        {
        
            return base.Do();
        }

        public override void Undo()
        {
            base.Undo();
        }

    }
}
