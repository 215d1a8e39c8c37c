/*
 * Extends the random-shot settings asset with spiral values: a start angle, a spiral way count and
 * a per-step shift angle. One asset of this type carries both the inherited random ranges and
 * these three fields.
 */
using System;
using UnityEngine;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Behaviour.Shot;
using Brivenex.AC.Behaviour.View;
using Brivenex.AC.Controller;
using Brivenex.AC.Service;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Model.ShotModel
{
    /// <summary>
    /// 随机射击的扩展参数设置数据类型
    /// </summary>
    [Serializable]
    public class RandomSpiralShotExtraModel : RandomShotExtraModel
    {
        #region 属性枚举 Properties enumeration

        [ExposeProperty()]
        public float StartAngle {
            get {
                return this._startAngle;
            }
            set {
                this._startAngle = value;
            }
        }

        [ExposeProperty()]
        public int SpiralWayNum {
            get {
                return this._spiralWayNum;
            }
            set {
                // Clamps non-positive counts to 1, so assigning 0 or -3 stores 1. This runs only
                // through the setter; a value written into _spiralWayNum by deserialization is not
                // checked.
                if (value <= 0)
                    this._spiralWayNum = 1;
                else
                    this._spiralWayNum = value;
            }
        }

        [ExposeProperty()]
        public float ShiftAngle {
            get {
                return this._shiftAngle;
            }
            set {
                this._shiftAngle = value;
            }
        }
        #endregion

        #region FIELD
        [SerializeField, HideInInspector]
        private int _spiralWayNum = 8;

        [SerializeField, HideInInspector, Range(0f, 360f)]
        private float _startAngle = 180f;

        /// <summary>
        /// Defaults to 5. Unlike the start angle, this Range allows negative values in the
        /// inspector.
        /// </summary>
        [SerializeField, HideInInspector, Range(-360f, 360f)]
        private float _shiftAngle = 5f;
        #endregion
    }
}
