using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 提供Boss召唤随机怪物的行为
    /// </summary>
    public class EnemyTransparentCallUpBehaviour : PropertyReceiver
    {
        /// <summary>
        /// The call up target
        /// </summary>
        public GameObject CallUpTarget;
        /// <summary>
        /// The enemy random transparent behaviour
        /// </summary>
        private EnemyRandomTransparentBehaviour _enemyRandomTransparentBehaviour;
        /// <summary>
        /// The maximum limit
        /// </summary>
        public int MaxLimit = 3;

        /// <summary>
        /// The _random range x
        /// </summary>
        [SerializeField, HideInInspector]
        private float _randomRangeX = 14.0f;

        /// <summary>
        /// The _random range y
        /// </summary>
        [HideInInspector, SerializeField]
        private float _randomRangeY = 8.0f;

        /// <summary>
        /// Gets or sets the range x.
        /// </summary>
        /// <value>The range x.</value>
        [ExposeProperty]
        public float RandomRangeX
        {
            get { return this._randomRangeX; }
            // A negative range falls back to the default 14 (8 for Y). Zero is kept and pins
            // spawns to 0 on that axis.
            set { this._randomRangeX = value < 0f ? 14f : value; }
        }

        /// <summary>
        /// Gets or sets the range y.
        /// </summary>
        /// <value>The range y.</value>
        [ExposeProperty]
		public float RandomRangeY
		{
			get { return this._randomRangeY; }
			set { this._randomRangeY = value < 0f ? 8f : value; }
		}

        /// <summary>
        /// Occurs when [on call uped].
        /// </summary>
        public event EventHandler OnCallUped;

        /// <summary>
        /// The is valid
        /// </summary>
        private bool _isValid;

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }
        void Start()
        {
            // Summons run only if EnemyRandomTransparentBehaviour is on this same object. Each
            // attack-state event starts its own run, so runs can overlap.
            _enemyRandomTransparentBehaviour = GetComponent<EnemyRandomTransparentBehaviour>();
            IsValid = true;
            //监听是否，释放技能成功;
            if (_enemyRandomTransparentBehaviour != null)
            {
                _enemyRandomTransparentBehaviour.OnAttackStateed += (s, t) => { StartCoroutine(RandomCallUpCortoutine()); };
            }
        }

        /// <summary>
        /// Randoms the call up cortoutine.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator RandomCallUpCortoutine()
        {
            // The wait grows each step. With MaxLimit 3 the delays are 1, 2 and 3 s, so spawns
            // land 1, 3 and 6 s after the attack state. MaxLimit 0 or below spawns nothing.
            for (int i = 0; i < MaxLimit; i++)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds((i + 1) * 1f));
                // Raised before IsValid is read, so a listener can clear IsValid to cancel this
                // spawn. The step still counts toward MaxLimit.
                OnCallUpedEvent();
                if (IsValid)
                {
                    // Each spawn position is a random pick in [-X, X] × [-Y, Y] at z = 0, in world
                    // coordinates rather than relative to this object.
                    Instantiate(CallUpTarget,
                        new Vector3(UnityEngine.Random.Range(_randomRangeX * -1f, _randomRangeX),
                            UnityEngine.Random.Range(_randomRangeY * -1f, _randomRangeY), 0f), Quaternion.identity);
                }
            }
        }

        /// <summary>
        /// Called when [call uped event].
        /// </summary>
        private void OnCallUpedEvent()
        {
            if (OnCallUped != null)
            {
                OnCallUped(this.gameObject, System.EventArgs.Empty);
            }
        }
        #region 属性设置
        /// <summary>
        /// 获取属性集
        /// </summary>
        /// <returns></returns>
        public override PropertySet GetPropertySet()
        {
            // The base call fills propertySet. Both ranges are then appended under names matching
            // their properties.
            base.GetPropertySet();
            propertySet.addProperty(new RandomRangeXProperty("RandomRangeX", RandomRangeX));
            propertySet.addProperty(new RandomRangeYProperty("RandomRangeY", RandomRangeY));
            return propertySet;
        }
        /// <summary>
        /// 获取全名
        /// </summary>
        /// <returns></returns>
        public override string GetFullName()
        {
            // Hardcoded to this type's full name, so renaming or moving the class needs this
            // string changed too.
            return "Brivenex.AC.EnemyTransparentCallUpBehaviour";
        }

        /// <summary>
        /// RandomRangeXProperty
        /// </summary>
        public class RandomRangeXProperty : PropertyData
        {
            /// <summary>
            /// 初始化RandomRangeXProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public RandomRangeXProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // Any receiver that is not this type is ignored. Loading goes through the setter,
                // so a negative value still falls back to the default.
                EnemyTransparentCallUpBehaviour tempTarget = rece as EnemyTransparentCallUpBehaviour;
                if (tempTarget)
                {
                    if (bSerialize)
                    {
                        tempTarget.RandomRangeX = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.RandomRangeX = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// RandomRangeYProperty
        /// </summary>
        public class RandomRangeYProperty : PropertyData
        {
            /// <summary>
            /// 初始化RandomRangeYProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public RandomRangeYProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // Same loading rule as RandomRangeXProperty.
                EnemyTransparentCallUpBehaviour tempTarget = rece as EnemyTransparentCallUpBehaviour;
                if (tempTarget)
                {
                    if (bSerialize)
                    {
                        tempTarget.RandomRangeY = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.RandomRangeY = (float)Value;
                    }
                }
            }
        }
        #endregion
    }
}
