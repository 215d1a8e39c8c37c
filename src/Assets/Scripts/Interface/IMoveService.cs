using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Model;
using Brivenex.AC.EventArgs;
using System;
using Brivenex.AC.Interface.Foundation;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// app移动控制服务接口
    /// </summary>
    public interface IMoveService : ICoroutineService
    {
        /// <summary>
        /// 数据改变时触发（需要）
        /// </summary>
        event EventHandler OnCanMoveChanged;
        /// <summary>
        /// 移动开始时触发
        /// </summary>
        event EventHandler OnBeginMoved;
        /// <summary>
        /// 移动结束时触发
        /// </summary>
        event EventHandler OnEndMoved;

        /// <summary>
        /// 移动服务场景数据
        /// </summary>
        MoveModel Data { get; }

        /// <summary>
        /// 正在移动
        /// </summary>
        bool IsMove { get; }

        /// <summary>
        /// 上一次移动朝向
        /// </summary>
        Vector3 LastMoveDir { get; }

        /// <summary>
        /// 移动朝向
        /// </summary>
        Vector3 MoveDir { get; set; }

        /// <summary>
        /// 移动计算
        /// </summary>
        void Move();
        /// <summary>
        /// 重置加速度，保证速度上限
        /// </summary>
        void ResetAccel();
    }
}
