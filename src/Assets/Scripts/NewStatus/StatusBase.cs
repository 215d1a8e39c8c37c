/*
 * Defines the shared status contract: a Probability, a StatusType, a Duration defaulting to 6, and
 * an owning controller supplied through SetOwner. Subclasses override Do to apply an effect and
 * report success, Undo to revert it, and Reset to clear per-run state. In this class all three do
 * nothing, and Do returns true.
 */
using UnityEngine;
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Common;

namespace Brivenex.AC.NewStatus
{
    /// <summary>
    /// 状态基类
    /// </summary>
    public class StatusBase : ICloneable
    {
        public int Probability { get; set; }
        /// <summary>
        /// 状态类型， 隐身 冰冻 燃烧
        /// </summary>
        public StatusType StatusType { get; set; }

        private float _duration = 6f;
        public float Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;

            }
        }

        protected CharBasicController _charBasicCtrl;
        /// <summary>
        /// 结算
        /// </summary>
        /// <returns></returns>
        public virtual bool Do()
        {
            return true;
        }

        /// <summary>
        /// 取消结算，比如结算掉攻击力， 就是复原攻击力到原来的值， 这个是为了有一些既有时效性，又有结算性。
        /// </summary>
        public virtual void Undo()
        {
        }

        public void SetOwner(CharBasicController ctl)
        {
            _charBasicCtrl = ctl;
        }

        public virtual void Reset()
        {

        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so a clone shares the owner reference and any
        /// object fields with its source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
