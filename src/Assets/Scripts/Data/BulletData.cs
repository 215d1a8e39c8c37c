/*
 * Holds the settings one bullet is fired with: the character that fired it, speed and angle, speed
 * and turn acceleration, optional homing toward a Transform within an angle range, optional wave
 * motion, and an overlay type. The constructor fills every value by assigning through the public
 * properties, so the setters' rules apply both at construction and to later changes. Of all the
 * setters, only Angle's alters its input.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using UnityEngine;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class BulletData
    {
        private ICharBasicController _shotter;

        private float _speed;

        private float _angle;

        private float _acclSpeed;

        private float _acclTurn;

        private bool _homing;

        /// <summary>
        /// Backing field for HomingTarget. It is stored independently of the Homing flag, so this
        /// class holds a target while homing is off and accepts a null target while homing is on.
        /// </summary>
        private Transform _homingTaget;

        private float _homingAngleRange;

        /// <summary>
        /// Wave, WaveSpeed and WaveRangeSize are plain stored values. This class applies no range
        /// or sign checks to them, nor to Speed, AcclSpeed or AcclTurn.
        /// </summary>
        private bool _wave;

        private float _waveSpeed;

        private float _waveRangeSize;

        private BulletOverlayType _bulletOverlayType;

        /// <summary>
        /// Takes all twelve values at once. Because it assigns through the properties rather than
        /// the fields, an angle passed here is clamped exactly as a later Angle assignment would
        /// be.
        /// </summary>
        public BulletData(ICharBasicController shotter,float speed,float angle,float acclSpeed,float acclTurn,bool homing,Transform homingTarget,float homingAngleRange,bool wave,float waveSpeed,float waveRangeSize, BulletOverlayType type)
        {
            Shotter = shotter;
            Speed = speed;
            Angle = angle;
            AcclSpeed = acclSpeed;
            AcclTurn = acclTurn;
            Homing = homing;
            HomingTarget = homingTarget;
            HomingAngleRange = homingAngleRange;
            Wave = wave;
            WaveSpeed = waveSpeed;
            WaveRangeSize = waveRangeSize;
            BulletOverlayType = type;
        }
        public ICharBasicController Shotter
        {
            get
            {
                return _shotter;
            }

            set
            {
                _shotter = value;
            }
        }
        public float Speed
        {
            get
            {
                return _speed;
            }

            set
            {
                _speed = value;
            }
        }
        public float Angle
        {
            get
            {
                return _angle;
            }

            set
            {
                // Clamps rather than wraps: 400 becomes 360 and -30 becomes 0, so an angle of -30
                // is stored as 0, not as 330.
                _angle = Mathf.Clamp(value, 0f, 360f);
            }
        }
        public float AcclSpeed
        {
            get
            {
                return _acclSpeed;
            }

            set
            {
                _acclSpeed = value;
            }
        }
        public float AcclTurn
        {
            get
            {
                return _acclTurn;
            }

            set
            {
                _acclTurn = value;
            }
        }
        public bool Homing
        {
            get
            {
                return _homing;
            }

            set
            {
                _homing = value;
            }
        }
        public Transform HomingTarget
        {
            get
            {
                return _homingTaget;
            }

            set
            {
                _homingTaget = value;
            }
        }
        public float HomingAngleRange
        {
            get
            {
                return _homingAngleRange;
            }

            set
            {
                _homingAngleRange = value;
            }
        }
        public bool Wave
        {
            get
            {
                return _wave;
            }

            set
            {
                _wave = value;
            }
        }
        public float WaveSpeed
        {
            get
            {
                return _waveSpeed;
            }

            set
            {
                _waveSpeed = value;
            }
        }
        public float WaveRangeSize
        {
            get
            {
                return _waveRangeSize;
            }

            set
            {
                _waveRangeSize = value;
            }
        }

        public BulletOverlayType BulletOverlayType
        {
            get
            {
                return _bulletOverlayType;
            }

            set
            {
                _bulletOverlayType = value;
            }
        }
    }
}
