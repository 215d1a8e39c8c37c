using System;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Model;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 瞄准服务接口
    /// </summary>
    public interface IRangeAimService : ICoroutineService
    {
        /// <summary>
        /// 接收输入瞄准时会触发
        /// </summary>
        event EventHandler OnAimInputed;
    }
}
