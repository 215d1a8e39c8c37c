using UnityEngine;
using Brivenex.AC.Model;
using System;
using System.Collections.Generic;
using Brivenex.AC.NewStatus;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// ICloneable lets one configured shot service be copied. Clone returns object, so callers must
    /// cast it back to IRangeShotService. Whether AttachStatus and the damage type end up shared or
    /// copied depends on the implementation.
    /// </summary>
    public interface IRangeShotService:ICloneable
    {
        /// <summary>
        /// 预览射击时触发
        /// </summary>
        event EventHandler OnPreviewShot;
        /// <summary>
        /// 进行射击时触发
        /// </summary>
        event EventHandler OnShoted;

        /// <summary>
        /// 获取伤害类型
        /// </summary>
        /// <returns></returns>
        DamageTypeBase GetDamageType();
        /// <summary>
        /// 设置伤害类型
        /// </summary>
        /// <param name="type"></param>
        void SetDamageType(DamageTypeBase type);
        /// <summary>
        /// 设置射击数据模型
        /// </summary>
        /// <param name="model"></param>
        void SetShotModel(RangeCombatModel model);
        /// <summary>
        /// 附加效果
        /// </summary>
        List<StatusBase> AttachStatus { get;  set; }
        /// <summary>
        /// 射击
        /// </summary>
        /// <param name="bulletPos">子弹位置</param>
        /// <param name="baseAngle">基础角度</param>
        void Shot(Vector3 bulletPos, float baseAngle = 0);


    }
}
