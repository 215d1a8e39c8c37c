/*
 * Holds randomization settings as a ScriptableObject asset: an angle window given by a center and
 * a size, a speed range, a delay range and an even-distribution flag. Every property is a plain
 * getter and setter over a private serialized field hidden from the default inspector. Assets keep
 * their values while all edits go through the exposed properties, and nothing validates a value on
 * the way in.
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
    public class RandomShotExtraModel : ScriptableObject
    {
        #region 属性 Properties

        /// <summary>
        /// Defaults to 180 and is paired with _randomRangeSize, which defaults to 360. The 0 to 360
        /// Range affects inspector drawing only; the setters do not clamp.
        /// </summary>
        [SerializeField, HideInInspector, Range(0f, 360f)]
        private float _randomCenterAngle = 180f;

        [ExposeProperty()]
        public float RandomCenterAngle {
            get {
                return this._randomCenterAngle;
            }
            set {
                this._randomCenterAngle = value;
            }
        }

        [SerializeField, HideInInspector, Range(0f, 360f)]
        private float _randomRangeSize = 360f;

        [ExposeProperty()]
        public float RandomRangeSize {
            get {
                return this._randomRangeSize;
            }
            set {
                this._randomRangeSize = value;
            }
        }

        /// <summary>
        /// The lower and upper speed bounds default to 1 and 3. The setters never compare the pair,
        /// so setting RandomSpeedMin to 4 while the max is 3 stores both values as given.
        /// </summary>
        [SerializeField, HideInInspector]
        private float _randomSpeedMin = 1f;

        [ExposeProperty()]
        public float RandomSpeedMin {
            get {
                return this._randomSpeedMin;
            }
            set {
                this._randomSpeedMin = value;
            }
        }

        [SerializeField, HideInInspector]
        private float _randomSpeedMax = 3f;

        [ExposeProperty()]
        public float RandomSpeedMax {
            get {
                return this._randomSpeedMax;
            }
            set {
                this._randomSpeedMax = value;
            }
        }

        /// <summary>
        /// The delay bounds default to 0.01 and 0.1. Like the speed pair, min and max are stored
        /// independently with no ordering check.
        /// </summary>
        [SerializeField, HideInInspector]
        private float _randomDelayMin = 0.01f;

        [ExposeProperty()]
        public float RandomDelayMin {
            get {
                return this._randomDelayMin;
            }
            set {
                this._randomDelayMin = value;
            }
        }

        [SerializeField, HideInInspector]
        private float _randomDelayMax = 0.1f;

        [ExposeProperty()]
        public float RandomDelayMax {
            get {
                return this._randomDelayMax;
            }
            set {
                this._randomDelayMax = value;
            }
        }

        [ExposeProperty()]
        public bool EvenlyDistribute {
            get {
                return this._evenlyDistribute;
            }
            set {
                this._evenlyDistribute = value;
            }
        }
        #endregion

        #region FIELD
        [SerializeField, HideInInspector]
        private bool _evenlyDistribute = true;
        #endregion
    }
}
