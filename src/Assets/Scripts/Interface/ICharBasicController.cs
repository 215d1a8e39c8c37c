using Brivenex.AC.EventArgs;
using Brivenex.AC.Common;
using Brivenex.AC.Interface.Foundation;
using LawSoft.Ioc.Interface;
using UnityEngine;
using System;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// app角色基础控制器接口
    /// </summary>
    public interface ICharBasicController : ISupportCoroutine
    {
        /// <summary>
        /// 方向改变时触发
        /// </summary>
        event EventHandler OnDirectionChanged;
        /// <summary>
        /// 颜色改变时触发
        /// </summary>
        event EventHandler<ColorEventArgs> OnColorChanged;
        /// <summary>
        /// 注销时触发
        /// </summary>
        event EventHandler OnDestroyed;
        /// <summary>
        /// 标签改变时触发
        /// </summary>
        event EventHandler OnTagChanged;
        /// <summary>
        /// 当前方向
        /// </summary>
        DirectionType CurrentDir { get; set; }
        /// <summary>
        /// ID
        /// </summary>
        string Id { get; }
        /// <summary>
        /// 标签（类型）
        /// </summary>
        string Tag { get; set; }
        /// <summary>
        /// 图层
        /// </summary>
        int Layer { get; }
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 服务定位器
        /// </summary>
        ISimpleIoc ServiceLocator { get; }
        /// <summary>
        /// 变换服务
        /// </summary>
        ITransformService TransformService { get; }
        /// <summary>
        /// 设置颜色
        /// </summary>
        /// <param name="color">颜色</param>
        void SetColor(Color color, bool isRemove = false);
        /// <summary>
        /// 设置方向
        /// </summary>
        /// <param name="dirEnum">方向</param>
        void SetDir(DirectionType dirEnum);
        /// <summary>
        /// 释放对象池中的这个GameObject。
        /// </summary>
        void Destroy();
    }
}
