/*
 * Serializable movement settings kept in hidden serialized fields and exposed through
 * ExposeProperty-marked properties. Most setters store values as given. MaxMoveSpeed rejects
 * non-positive values, Drag floors non-positive values at zero, and MoveSpeed clamps against the
 * maximum and minimum speeds.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.Model
{
    [Serializable]
    public class MoveModel
    {
        [HideInInspector]
        [SerializeField]
        private bool _invertMove;
        [SerializeField]
        [HideInInspector]
        private bool _randomMove;
        [HideInInspector]
        [SerializeField]
        private float _accelSpeed;
        [HideInInspector]
        [SerializeField]
        private float _drag;
        [SerializeField]
        [HideInInspector]
        private bool _isTimeBlockDirSet;
        [HideInInspector]
        [SerializeField]
        private float _moveSpeed = 1F;
        [SerializeField]
        [HideInInspector]
        private float _maxMoveSpeed = 10F;
        [HideInInspector]
        [SerializeField]
        private float _minMoveSpeed = 4F;
        [HideInInspector]
        [SerializeField]
        private float _timerBlockDirSet = 0.5F;

        /// <summary>
        /// Nothing checks this against MaxMoveSpeed, so a minimum above the maximum is accepted and
        /// then wins in MoveSpeed.
        /// </summary>
        [Foundation.Attribute.ExposeProperty]
        public float MinMoveSpeed
        {
            get { return _minMoveSpeed; }
            set
            {
                _minMoveSpeed = value;
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float MaxMoveSpeed
        {
            get { return _maxMoveSpeed; }
            set
            {
                // A zero or negative maximum is logged as an error and the previous maximum is
                // kept, e.g. setting -3 leaves 10.
                if (value <= 0)
                {
                    Debug.LogError("最大移动速度不能低于0");
                }
                else
                {
                    _maxMoveSpeed = value;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float MoveSpeed
        {
            get { return _moveSpeed; }
            set {
                if (_moveSpeed < 0)
                {
                    _moveSpeed = 0;
                }
                else
                {
                    _moveSpeed = value;
                }
                // The maximum clamp runs before the minimum. With the defaults (minimum 4, maximum
                // 10), setting 12 stores 10 and setting 2 stores 4. If the minimum exceeds the
                // maximum, the minimum is stored.
                if (_moveSpeed > MaxMoveSpeed)
                {
                    _moveSpeed = MaxMoveSpeed;
                }
                if (_moveSpeed < _minMoveSpeed)
                {
                    _moveSpeed = _minMoveSpeed;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool InvertMove
        {
            get { return _invertMove; }
            set { _invertMove = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool RandomMove
        {
            get { return _randomMove; }
            set { _randomMove = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float AccelSpeed
        {
            get { return _accelSpeed; }
            set { _accelSpeed = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float Drag
        {
            get { return _drag; }
            set {
                // Zero and negative drag both store 0, e.g. -0.5 becomes 0.
                if (value <= 0)
                {
                    _drag = 0;
                }
                else
                {
                    _drag = value;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float TimerBlockDirSet
        {
            get { return _timerBlockDirSet; }
            set { _timerBlockDirSet = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool IsTimeBlockDirSet
        {
            get { return _isTimeBlockDirSet; }
            set { _isTimeBlockDirSet = value; }
        }

    }
}
