/*
 * Holds one ranged-attack configuration as a Unity-serializable object whose numeric setters clamp
 * values into ranges set by paired min/max fields. The bounds are read only when a value is
 * assigned, so a min or max must be set before the value it limits. The two prefab properties load
 * from Resources under "Prefabs/Bullet/" on first read and load again after their path setter
 * raises a changed flag. Clone gives a shallow copy for per-user variants.
 */
using System;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Model
{
    /// <summary>
    /// Serializable, so Unity stores the private SerializeField fields below. HideInInspector keeps
    /// most of them out of the default inspector.
    /// </summary>
    [Serializable]
    public class RangeCombatModel : ICloneable
    {
        [SerializeField]
        [HideInInspector]
        private bool _invertAim;
        [SerializeField]
        [HideInInspector]
        private bool _doubleAim;
        [SerializeField]
        [HideInInspector]
        private bool _fourDirectionAim;
        /// <summary>
        /// Unlike most fields here, this flag is shown in the default inspector, as are
        /// _LHFIREPrefabPath and PengHuBulletNum.
        /// </summary>
        [SerializeField]
        private bool _sixteenDirectionAim;
        [SerializeField]
        [HideInInspector]
        private float _accelerationSpeed;

        [HideInInspector]
        [SerializeField]
        private float _accelerationTurn;

        /// <summary>
        /// The default 40 sits inside the default 20..60 range of _minbulletSpeed and
        /// _maxbulletSpeed.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float _bulletSpeed = 40F;
        [SerializeField]
        [HideInInspector]
        private float _maxbulletSpeed = 60F;
        [HideInInspector]
        [SerializeField]
        private float _minbulletSpeed = 20F;
        /// <summary>
        /// The default 1 sits inside the default 0.1..1.5 cooling range.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float _firingCooling = 1F;
        [SerializeField]
        [HideInInspector]
        private float _maxfiringCooling = 1.5F;
        [HideInInspector]
        [SerializeField]
        private float _minfiringCooling = 0.1F;
        /// <summary>
        /// Attack has only an upper bound, 72 by default; its setter floors it at 0.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _attack = 1;
        [HideInInspector]
        [SerializeField]
        private float _maxattack = 72;
        [SerializeField]
        [HideInInspector]
        private int _bulletNum = 1;
        [HideInInspector]
        [SerializeField]
        private string _bulletPrefabPath = "Bullet";
        [SerializeField]
        private string _LHFIREPrefabPath = "LH_Fire_Player";
        [HideInInspector]
        [SerializeField]
        private float _bulletScale = 1F;
        /// <summary>
        /// Field initializers skip the setter, so this default of 10 stays above the 0.6 maximum
        /// until BulletReleaseTime is assigned. Assigning any value of 0.6 or more then stores 0.6.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _bulletReleaseTime = 10F;
        [HideInInspector]
        [SerializeField]
        private float _bulletmaxReleaseTime = 0.6F;
        [SerializeField]
        [HideInInspector]
        private float _bulletminReleaseTime = 0.1F;

        public int PengHuBulletNum = 13;

        /// <summary>
        /// Cache filled by the BulletPrefab getter. NonSerialized, so it is null after
        /// deserialization and the first read loads it.
        /// </summary>
        [NonSerialized]
        private UnityEngine.GameObject _bulletPrefab;
        [NonSerialized]
        private UnityEngine.GameObject _LHFIREPrefab;

        /// <summary>
        /// Set by the BulletPrefabPath setter and cleared by the BulletPrefab getter. Unity
        /// deserialization writes _bulletPrefabPath directly, so the flag stays false then, but the
        /// null cache still forces a load.
        /// </summary>
        [NonSerialized]
        private bool _isBulletPathChanged;

        [NonSerialized]
        private bool _isLHFIREPathChanged;

        /// <summary>
        /// An auto-property, so Unity's serializer does not store it, and Clone shares the same
        /// instance.
        /// </summary>
        public DamageTypeBase DamageType { get; set; }


        /// <summary>
        /// Changing a bound does not re-clamp the current value. _bulletSpeed keeps its old number
        /// until BulletSpeed is assigned again.
        /// </summary>
        [Foundation.Attribute.ExposeProperty]
        public float MaxbulletSpeed
        {
            get { return _maxbulletSpeed; }
            set { _maxbulletSpeed = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float MinbulletSpeed
        {
            get { return _minbulletSpeed; }
            set { _minbulletSpeed = value; }
        }
        [Foundation.Attribute.ExposeProperty]
        public float MaxfiringCooling
        {
            get { return _maxfiringCooling; }
            set { _maxfiringCooling = value; }
        }
        [Foundation.Attribute.ExposeProperty]
        public float MinfiringCooling
        {
            get { return _minfiringCooling; }
            set { _minfiringCooling = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float MaxAttack
        {
            get { return _maxattack; }
            set { _maxattack = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float BulletMaxReleaseTime
        {
            get { return _bulletmaxReleaseTime; }
            set { _bulletmaxReleaseTime = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float BulletMinReleaseTime
        {
            get { return _bulletminReleaseTime; }
            set { _bulletminReleaseTime = value; }
        }
        [Foundation.Attribute.ExposeProperty]
        public float AccelerationSpeed
        {
            get { return _accelerationSpeed; }
            set { _accelerationSpeed = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float AccelerationTurn
        {
            get { return _accelerationTurn; }
            set { _accelerationTurn = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float BulletReleaseTime
        {
            get { return _bulletReleaseTime; }
            // The max check runs before the min check, so if min exceeds max the result is min.
            // With defaults, 1.0 becomes 0.6, 0.05 becomes 0.1, and a negative value also becomes
            // 0.1.
            set {
                _bulletReleaseTime = value;
                if (_bulletReleaseTime > _bulletmaxReleaseTime)
                {
                    _bulletReleaseTime = _bulletmaxReleaseTime;
                }
                if (_bulletReleaseTime < _bulletminReleaseTime)
                {
                    _bulletReleaseTime = _bulletminReleaseTime;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public int BulletNum
        {
            get { return _bulletNum; }
            // There is no upper limit, but zero or negative input is stored as 1; for example, -3
            // gives 1.
            set
            {
                if (value <= 0)
                {
                    _bulletNum = 1;
                }
                else
                {
                    _bulletNum = value;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float BulletSpeed
        {
            get { return _bulletSpeed; }
            // Negative input first becomes 0 and then goes through the range checks. With
            // defaults, 75 gives 60, 10 gives 20, and -5 gives 0 and then 20.
            set {
                _bulletSpeed = value > 0 ? value : 0;
                if (_bulletSpeed > _maxbulletSpeed)
                {
                    _bulletSpeed = _maxbulletSpeed;
                }
                if (_bulletSpeed < _minbulletSpeed)
                {
                    _bulletSpeed = _minbulletSpeed;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float FiringCooling
        {
            get { return _firingCooling; }
            // Same steps as BulletSpeed. With defaults, 2 gives 1.5, 0.05 gives 0.1, and -1 gives
            // 0 and then 0.1.
            set { 
                _firingCooling = value > 0 ? value : 0;
                if (_firingCooling > _maxfiringCooling)
                {
                    _firingCooling = _maxfiringCooling;
                }
                if (_firingCooling < _minfiringCooling)
                {
                    _firingCooling = _minfiringCooling;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            // Negative input becomes 0, and there is no minimum, so 0 is reachable. Values above
            // _maxattack are capped, so 100 becomes 72 with defaults.
            set
            {
                _attack = value > 0 ? value : 0;
                if (_attack > _maxattack)
                {
                    _attack = _maxattack;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public string BulletPrefabPath
        {
            get { return _bulletPrefabPath; }
            set
            {
                _bulletPrefabPath = value;
                _isBulletPathChanged = true;
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public float BulletScale
        {
            get { return _bulletScale; }
            // Only capped above, so 3 becomes 2. Zero or negative scales are stored unchanged.
            set
            {
                _bulletScale = value;
                if (_bulletScale > 2)
                {
                    _bulletScale = 2;
                }
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool InvertAim
        {
            get { return _invertAim; }
            set { _invertAim = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool SixteenDirectionAim
        {
            get { return _sixteenDirectionAim; }
            set { _sixteenDirectionAim = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool FourDirectionAim
        {
            get { return _fourDirectionAim; }
            set { _fourDirectionAim = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool DoubleAim
        {
            get { return _doubleAim; }
            set { _doubleAim = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool IsCanBeDestroy
        {
            get { return _isCanBeDestroy; }
            set { _isCanBeDestroy = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public RangeShotType ShotType
        {
            get { return _shotType; }
            set { _shotType = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public BulletOverlayType BulletOverlayType
        {
            get { return _bulletOverlayType; }
            set { _bulletOverlayType = value; }
        }
        /// <summary>
        /// JsonIgnore keeps Newtonsoft.Json from serializing the loaded GameObject. Only the path
        /// is meant to travel.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public GameObject BulletPrefab
        {
            // The flag is cleared before loading, so a failed load is not retried on every read.
            // If Resources.Load returns null, the previous prefab, possibly null, is returned.
            // With the default path "Bullet", the load path is "Prefabs/Bullet/Bullet".
            get
            {
                if (_bulletPrefab == null || _isBulletPathChanged)
                {
                    _isBulletPathChanged = false;
                    GameObject tempPrefab =
                        Resources.Load<GameObject>(string.Format("{0}{1}", "Prefabs/Bullet/", BulletPrefabPath));
                    if (tempPrefab != null)
                    {
                        _bulletPrefab = tempPrefab;
                    }
                }
                return _bulletPrefab;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public GameObject LHFIREPrefab
        {
            // Same lazy load as BulletPrefab, driven by LHFIREPrefabPath and _isLHFIREPathChanged.
            // With the default path, the load path is "Prefabs/Bullet/LH_Fire_Player".
            get
            {
                if (_LHFIREPrefab == null || _isLHFIREPathChanged)
                {
                    _isLHFIREPathChanged = false;
                    GameObject tempPrefab =
                        Resources.Load<GameObject>(string.Format("{0}{1}", "Prefabs/Bullet/", LHFIREPrefabPath));
                    if (tempPrefab != null)
                    {
                        _LHFIREPrefab = tempPrefab;
                    }
                }
                return _LHFIREPrefab;
            }
        }

        [Foundation.Attribute.ExposeProperty]
        public ScriptableObject ExtraData
        {
            get { return _extraData; }
            set { _extraData = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool IsPlayerMirror
        {
            get { return _isPlayerMirror; }
            set { _isPlayerMirror = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool IsPenetrate
        {
            get { return _isPenetrate; }
            set { _isPenetrate = value; }
        }

        [SerializeField]
        [HideInInspector]
        private ScriptableObject _extraData;

        [HideInInspector]
        [SerializeField]
        private bool _isPlayerMirror;

        [SerializeField]
        [HideInInspector]
        private RangeShotType _shotType;

        [HideInInspector]
        [SerializeField]
        private BulletOverlayType _bulletOverlayType;

        [SerializeField]
        [HideInInspector]
        private bool _isPenetrate;

        [SerializeField]
        [HideInInspector]
        private bool _isCanBeDestroy;

        [Foundation.Attribute.ExposeProperty]
        public string LHFIREPrefabPath 
        {
            get { return _LHFIREPrefabPath; }
            // Raises _isLHFIREPathChanged so the next LHFIREPrefab read loads the new path.
            set
            {
                _LHFIREPrefabPath = value;
                _isLHFIREPathChanged = true;
            }
        }

        /// <summary>
        /// MemberwiseClone copies value fields and strings but shares references. The copy points
        /// at the same DamageType, ExtraData and cached prefabs, and it inherits the current
        /// changed flags.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
