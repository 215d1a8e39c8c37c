using Brivenex.AC.Model;
using UnityEngine;
using System;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 远程战斗接口
    /// </summary>
    public interface IRangeCombatService : ICoroutineService, ISupportStatus
    {
        /// <summary>
        /// 准备发射时触发
        /// </summary>
        event EventHandler OnReadyFired;
        /// <summary>
        /// 发射完成时触发
        /// </summary>
        event EventHandler OnFireCompleted;
        /// <summary>
        /// 即将发射时触发
        /// </summary>
        event EventHandler OnPreviewFire;
        /// <summary>
        /// 是否能发射值更改时触发
        /// </summary>
        event EventHandler OnCanFireChanged;
        /// <summary>
        /// 进入战斗状态时触发
        /// </summary>
        event EventHandler OnEnterCombated;
        /// <summary>
        /// 离开战斗状态时触发
        /// </summary>
        event EventHandler OnExitCombated;
        /// <summary>
        /// 远程战斗数据服务
        /// </summary>
        RangeCombatModel Data { get; }
        /// <summary>
        /// 射击方向
        /// </summary>
        Vector3 AimDir { get; set; }
        /// <summary>
        /// 是否处于战斗状态
        /// </summary>
        bool IsCombating { get; }
        /// <summary>
        /// 是否正准备进行射击
        /// </summary>
        bool IsShotting { get; }
        /// <summary>
        /// 发射。返回：成返回TRUE
        /// </summary>
        /// <returns></returns>
        bool Fire();
    }
}
