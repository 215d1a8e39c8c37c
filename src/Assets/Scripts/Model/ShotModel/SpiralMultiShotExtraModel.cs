/*
 * Stores spiral pattern settings as a ScriptableObject asset: a start angle, a spiral way count, a
 * shift angle and a delay between steps. The values sit in private serialized fields hidden from
 * the default inspector and are accessed through ExposeProperty pass-through properties.
 */
using System;
using UnityEngine;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Model.ShotModel
{
    /// <summary>
    /// 螺旋多边扩展数据类
    /// </summary>
    [Serializable]
    public class SpiralMultiShotExtraModel : ScriptableObject
    {
        #region 属性 Properties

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
                // Any count at or below zero is stored as 1, so SpiralWayNum = 0 reads back 1;
                // other values pass through.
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

        [ExposeProperty()]
        public float BetweenDelay {
            get {
                return this._betweenDelay;
            }
            set {
                this._betweenDelay = value;
            }
        }
        #endregion

        #region FIELD
        [HideInInspector, SerializeField]
        private int _spiralWayNum = 8;

        [HideInInspector, SerializeField, Range(0f, 360f)]
        private float _startAngle = 180f;

        /// <summary>
        /// Defaults to a shift of 5. The -360 to 360 Range permits negative shifts in the
        /// inspector.
        /// </summary>
        [HideInInspector, SerializeField, Range(-360f, 360f)]
        private float _shiftAngle = 5f;

        [SerializeField, HideInInspector]
        private float _betweenDelay = 0.2f;
        #endregion
    }
}
