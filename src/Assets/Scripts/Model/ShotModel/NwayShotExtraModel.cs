/*
 * Stores the tuning values for one shot pattern as a Unity ScriptableObject asset: a way count, a
 * center angle, a between angle and a next-line delay. Each value lives in a private serialized
 * field hidden from the default inspector. It is read or written only through a public
 * pass-through property marked ExposeProperty, with no checks in between.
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
    /// 基础扇形射击的扩展参数设置数据类型
    /// </summary>
    [Serializable]
    public class NwayShotExtraModel : ScriptableObject
    {
        #region 属性枚举 Properties enumeration

        /// <summary>
        /// Defaults to 0. The 0 to 360 Range only governs inspector drawing; the CenterAngle setter
        /// stores any float, such as -30 or 720, unchanged.
        /// </summary>
        [SerializeField,HideInInspector,Range(0f,360f)]
        private float _centerAngle;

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

        [SerializeField, HideInInspector, Range(0f, 360f)]
        private float _betweenAngle = 15f;

        [ExposeProperty()]
        public float BetweenAngle {
            get {
                return this._betweenAngle;
            }
            set {
                this._betweenAngle = value;
            }
        }

        [SerializeField, HideInInspector]
        private float _nextLineDelay = 0.1f;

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
        [HideInInspector,SerializeField]
        private int _wayNum = 5;
        #endregion
    }
    
}
