using System;
using UnityEngine;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 支持多残机接口
    /// </summary>
    public interface ISupportMuiltLiftup
    {
        /// <summary>
        /// 减少残机时触发
        /// </summary>
        event EventHandler OnLifeUpReduced;
        /// <summary>
        /// 在预览零血量的情况下减少残机时触发
        /// </summary>
        event EventHandler<MuiltLifeupEventArgs> OnZeroHealthPreviewLifeupReduce;
        /// <summary>
        /// 零血量的情况下减少残机时触发
        /// </summary>
        event EventHandler<MuiltLifeupEventArgs> OnZeroHealthLifeupReduced;
        /// <summary>
        /// 当前残机
        /// </summary>
        int CurrentLifeUp { get; set; }

    }
}
