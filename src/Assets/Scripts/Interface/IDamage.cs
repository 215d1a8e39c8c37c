using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using System;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 受害接口
    /// </summary>
    public interface IDamage
    {
        /// <summary>
        /// 销毁时触发
        /// </summary>
        event EventHandler<DestroyCharEventArgs> OnDestroyed;
        /// <summary>
        /// 预览消毁时触发
        /// </summary>
        event EventHandler<DestroyCharEventArgs> OnPreviewDestroy;
        /// <summary>
        /// 健康变化时触发
        /// </summary>
        event EventHandler<HealthEventArgs> OnHealthChanged;
        /// <summary>
        /// 损伤时触发
        /// </summary>
        event EventHandler<DamageEventArgs> OnDamaged;
        /// <summary>
        /// 伤害时触发
        /// </summary>
        event EventHandler<DamageEventArgs> OnInjuried;

        /// <summary>
        /// 最大生命值
        /// </summary>
        float MaxHealth { get; set; }
        /// <summary>
        /// 当前生命值
        /// </summary>
        float CurrentHealth { get; set; }
        /// <summary>
        /// 是否可损伤
        /// </summary>
        bool CanDamage { get; set; }

        /// <summary>
        /// 应用伤害
        /// </summary>
        /// <param name="damageData"></param>
        void ApplyDamage(DamageData damageData);
    }
}
