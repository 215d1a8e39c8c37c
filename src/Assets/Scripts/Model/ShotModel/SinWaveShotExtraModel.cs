/*
 * Keeps wave-pattern tuning as a ScriptableObject asset: way count, center angle, wave range size,
 * wave speed, between angle and next-line delay. Each value is a private serialized field hidden
 * from the default inspector and is reached only through a pass-through property marked
 * ExposeProperty. None of these fields carries a Range attribute and no setter clamps, so any int
 * or float is stored as given.
 */
using UnityEngine;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Model.ShotModel
{
    /// <summary>
    /// 基础扇形射击的扩展参数设置数据类型
    /// </summary>
    public class SinWaveShotExtraModel : ScriptableObject
    {
        #region 属性枚举 Properties enumeration

        [ExposeProperty()]
        public int WayNum {
            get {
                return this._wayNum;
            }
            set {
                this._wayNum = value;
            }
        }

        [ExposeProperty()]
        public float CenterAngle {
            get {
                return this._centerAngle;
            }
            set {
                this._centerAngle = value;
            }
        }

        [ExposeProperty()]
        public float WaveRangeSize {
            get {
                return this._waveRangeSize;
            }
            set {
                this._waveRangeSize = value;
            }
        }

        [ExposeProperty()]
        public float WaveSpeed {
            get {
                return this._waveSpeed;
            }
            set {
                this._waveSpeed = value;
            }
        }

        [ExposeProperty()]
        public float BetweenAngle {
            get {
                return this._betweenAngle;
            }
            set {
                this._betweenAngle = value;
            }
        }

        [ExposeProperty()]
        public float NextLineDelay {
            get {
                return this._nextLineDelay;
            }
            set {
                this._nextLineDelay = value;
            }
        }
        #endregion

        #region FIELD
        /// <summary>
        /// The defaults are center angle 0, 12 ways, wave range size 130, wave speed 10, between
        /// angle 40 and next-line delay 0.1. A fresh asset created from this type starts with
        /// exactly these values.
        /// </summary>
        [SerializeField, HideInInspector]
        private float _centerAngle;

        [SerializeField, HideInInspector]
        private int _wayNum = 12;

        [SerializeField, HideInInspector]
        private float _waveRangeSize = 130f;

        [SerializeField, HideInInspector]
        private float _waveSpeed = 10f;

        [SerializeField, HideInInspector]
        private float _betweenAngle = 40f;

        [SerializeField, HideInInspector]
        private float _nextLineDelay = 0.1f;
        #endregion
    }
}
