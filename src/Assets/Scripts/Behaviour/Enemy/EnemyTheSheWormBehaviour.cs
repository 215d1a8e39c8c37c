/*
 * Keeps a two-part enemy alive by spawning a body child and a tail child from Resources and
 * respawning whichever part gets flagged, until both are flagged at once. Start creates both
 * parts, each copying this object's X/Y limits, then starts a loop that polls every 0.1 s. A
 * flagged part starts one guarded respawn coroutine, which hides the first
 * EnemyRandomPointAppearAI child, waits, shows it again, spawns a fresh part and clears the flags.
 * If IsBody and IsTail are both true at a poll, 1000 hurt damage is applied to this object and the
 * loop ends. The four limits are also saved and restored through property entries.
 */
using Brivenex.AC.Behaviour.AI.Enemy;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using System.Collections;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// EnemyTheSheWormBehaviour
    /// </summary>
    public class EnemyTheSheWormBehaviour : PropertyReceiver
    {
        /// <summary>
        /// The cur body
        /// </summary>
        private GameObject _curBody;
        /// <summary>
        /// The cur tail
        /// </summary>
        private GameObject _curTail;


        #region 私有局部变量
        /// <summary>
        /// 身体标记
        /// </summary>
        private bool _isBody;
        /// <summary>
        /// 尾巴标记
        /// </summary>
        private bool _isTail;
        /// <summary>
        /// 第一次身体标记
        /// </summary>
        private bool _isFirstBody;
        /// <summary>
        /// 第一次尾巴标记
        /// </summary>
        private bool _isFirstTail;
        /// <summary>
        /// 上一次的身体血量
        /// </summary>
        private float _lastBodyHealth;
        /// <summary>
        /// 上一次的尾巴血量
        /// </summary>
        private float _lastTailHealth;
        #endregion



        #region 可序列化对象
        /// <summary>
        /// 身体资源路径
        /// </summary>
        public string BodyPath = "The_She_Worm_Body";
        /// <summary>
        /// 尾巴资源路径
        /// </summary>
        public string TailPath = "The_She_Worm_Tail";
        /// <summary>
        /// 消失时间
        /// </summary>
        public float DestoryTime = 1f;
        /// <summary>
        /// 生成时间
        /// </summary>
        public float GenerateTime = 1f;




        #region 最大最小位移

        /// <summary>
        /// The _x minimum limit
        /// </summary>
        [SerializeField, HideInInspector]
        private float _xMinLimit = -14.0f;

        /// <summary>
        /// Gets or sets the x minimum.
        /// </summary>
        /// <value>The x minimum.</value>
        [ExposeProperty]
        public float XMinLimit
        {
            get { return _xMinLimit; }
            // Stored without any check against XMaxLimit. CreatePrefab copies it only into parts
            // spawned afterwards, so parts already spawned keep their old value.
            set { _xMinLimit = value; }
        }

        /// <summary>
        /// The _x maximum limit
        /// </summary>
        [SerializeField, HideInInspector]
        private float _xMaxLimit = 14.0f;

        /// <summary>
        /// Gets or sets the x maximum.
        /// </summary>
        /// <value>The x maximum.</value>
        [ExposeProperty]
        public float XMaxLimit
        {
            get { return _xMaxLimit; }
            // Like XMinLimit, this is read only when a part is spawned.
            set { _xMaxLimit = value; }
        }

        /// <summary>
        /// The _y maximum limit
        /// </summary>
        [SerializeField, HideInInspector]
        private float _yMaxLimit = 10.0f;

        /// <summary>
        /// Gets or sets the y maximum.
        /// </summary>
        /// <value>The y maximum.</value>
        [ExposeProperty]
        public float YMaxLimit
        {
            get { return _yMaxLimit; }
            set { _yMaxLimit = value; }
        }

        /// <summary>
        /// The _y minimum limit
        /// </summary>
        [SerializeField, HideInInspector]
        private float _yMinLimit = -10.0f;

        /// <summary>
        /// Gets or sets the y minimum.
        /// </summary>
        /// <value>The y minimum.</value>
        [ExposeProperty]
        public float YMinLimit
        {
            get { return _yMinLimit; }
            set { _yMinLimit = value; }
        }
        #endregion
        #endregion
        /// <summary>
        /// Gets a value indicating whether this instance is body.
        /// </summary>
        /// <value><c>true</c> if this instance is body; otherwise, <c>false</c>.</value>
        public bool IsBody
        {
            get { return _isBody; }
            // Set from outside through this setter; inside this class it is only cleared, when a
            // body respawn finishes.
            set { _isBody = value; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is tail.
        /// </summary>
        /// <value><c>true</c> if this instance is tail; otherwise, <c>false</c>.</value>
        public bool IsTail
        {
            get { return _isTail; }
            // Set from outside; this class clears it only when a tail respawn finishes.
            set { _isTail = value; }
        }
        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            // Both parts are created under this object before the polling loop starts.
            if (_curBody == null)
            {
               CreatePrefab(_curBody, BodyPath);
            }
            if (_curTail == null)
            {
                CreatePrefab(_curTail, TailPath);
            }
            StartCoroutine(RebirthEnemyCortoutine());
        }

        /// <summary>
        /// Rebirths the enemy cortoutine.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator RebirthEnemyCortoutine()
        {
            // The loop also ends when this component is found disabled at the start of an
            // iteration.
            while (enabled)
            {
                // Flags are checked at most ten times a second in scaled time, so a flag may be
                // seen up to 0.1 s after it is set.
                yield return new WaitForSeconds(0.1f);
                // The enemy dies if both parts are flagged at the same poll, or if one part is
                // flagged while the other is still respawning, because a flag stays true until its
                // respawn ends.
                if (_isBody && _isTail)
                {
                    // The damage has no source object, and yield break then stops the loop, so no
                    // further respawn starts.
                    DamageData.ApplyDamage(gameObject, null, 1000f ,new DamageTypeHurt());
                    yield break;
                }
                // _isFirstBody stops a second body coroutine from starting while one is already
                // waiting. It is cleared together with IsBody at the end of that coroutine.
                if (_isBody && !_isFirstBody)
                {
                    _isFirstBody = true;
                    StartCoroutine(RebirthBodyCortoutine());
                }
                // The tail uses the same guard, checked after the body within the same poll.
                if (_isTail && !_isFirstTail)
                {
                    _isFirstTail = true;
                    StartCoroutine(RebirthTailCortoutine());
                }
            }
        }
        /// <summary>
        /// Creates the prefab.
        /// </summary>
        private void CreatePrefab(GameObject curPrefab,string path)
        {
            // The path is the fixed folder plus the part name; for example, the default BodyPath
            // gives Prefabs/Other/CallUpEnemy/The_She_Worm/The_She_Worm_Body. A missing resource
            // leaves target null, and the Instantiate call then throws.
            GameObject target =
                     Resources.Load(string.Format("Prefabs/Other/CallUpEnemy/The_She_Worm/{0}", path)) as GameObject;
            // The part appears at this object's current position with the prefab's own rotation.
            curPrefab = Instantiate(target, gameObject.transform.position,
                target.transform.rotation) as GameObject;
            // Parenting makes the part move with this object and lets the respawn coroutines find
            // it through GetComponentInChildren.
            curPrefab.transform.SetParent(gameObject.transform);
            // The prefab must carry an EnemyRandomPointAppearAI, or these calls throw a
            // NullReferenceException.
            curPrefab.GetComponent<EnemyRandomPointAppearAI>().XMaxLimit = XMaxLimit;
            curPrefab.GetComponent<EnemyRandomPointAppearAI>().XMinLimit = XMinLimit;
            curPrefab.GetComponent<EnemyRandomPointAppearAI>().YMaxLimit = YMaxLimit;
            curPrefab.GetComponent<EnemyRandomPointAppearAI>().YMinLimit = YMinLimit;
        }
        /// <summary>
        /// Rebirths the body cortoutine.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator RebirthBodyCortoutine()
        {
            // The coroutine waits DestoryTime and then GenerateTime. With both at the default 1 s,
            // the new body appears about 2 s after the flag was seen, and IsBody stays true for
            // that whole time.
            yield return new WaitForSeconds(DestoryTime);
            // The lookup searches this object and its active children and returns the first
            // EnemyRandomPointAppearAI it finds.
            EnemyRandomPointAppearAI enemyRandomPointAppearAI = gameObject.GetComponentInChildren<EnemyRandomPointAppearAI>();
            if (enemyRandomPointAppearAI)
            {
                enemyRandomPointAppearAI.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(GenerateTime);
            // The reference found before the wait is reused. Unity's bool check turns false if
            // that object was destroyed in the meantime, which skips reactivation.
            if (enemyRandomPointAppearAI)
            {
                enemyRandomPointAppearAI.gameObject.SetActive(true);
                // This behaviour starts the coroutine, so the coroutine is tied to this object
                // rather than to the child.
                StartCoroutine(enemyRandomPointAppearAI.InitalDataCortoutine());
            }
            CreatePrefab(_curBody, BodyPath);
            // Both flags must be cleared together. If _isFirstBody stayed true, a later IsBody
            // would never start a new respawn.
            _isFirstBody = false;
            _isBody = false;
        }


        /// <summary>
        /// Rebirths the tail cortoutine.
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator RebirthTailCortoutine()
        {
            // Mirrors the body respawn, using the tail path and tail flags with the same
            // DestoryTime and GenerateTime.
            yield return new WaitForSeconds(DestoryTime);
            EnemyRandomPointAppearAI enemyRandomPointAppearAI = gameObject.GetComponentInChildren<EnemyRandomPointAppearAI>();
            if (enemyRandomPointAppearAI)
            {
                enemyRandomPointAppearAI.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(GenerateTime);
            if (enemyRandomPointAppearAI)
            {
                enemyRandomPointAppearAI.gameObject.SetActive(true);
                StartCoroutine(enemyRandomPointAppearAI.InitalDataCortoutine());
            }
            CreatePrefab(_curTail, TailPath);
            // Re-arms the tail respawn for the next time IsTail is set.
            _isFirstTail = false;
            _isTail = false;
        }

        #region 属性设置
        /// <summary>
        /// 获取属性集
        /// </summary>
        /// <returns></returns>
        public override PropertySet GetPropertySet()
        {
            // The base call is relied on to provide propertySet. One entry per limit is then
            // added, named like its property and holding its current value, and the filled set is
            // returned.
            base.GetPropertySet();
            propertySet.addProperty(new XMinLimitProperty("XMinLimit", XMinLimit));
            propertySet.addProperty(new XMaxLimitProperty("XMaxLimit", XMaxLimit));
            propertySet.addProperty(new YMinLimitProperty("YMinLimit", YMinLimit));
            propertySet.addProperty(new YMaxLimitProperty("YMaxLimit", YMaxLimit));
            return propertySet;
        }

        /// <summary>
        /// 获取全名
        /// </summary>
        /// <returns></returns>
        public override string GetFullName()
        {
            // The literal matches this class's namespace and name; it does not change on its own
            // if the class is renamed or moved.
            return "Brivenex.AC.Behaviour.Enemy.EnemyTheSheWormBehaviour";
        }

        /// <summary>
        /// XMinLimitProperty
        /// </summary>
        public class XMinLimitProperty : PropertyData
        {
            /// <summary>
            /// 初始化XMinLimitProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public XMinLimitProperty(string name, float dirType)
            {
                // The constructor stores the limit's current value, and LoadData later writes it
                // back to XMinLimit.
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // If rece is not an EnemyTheSheWormBehaviour, or is one that has been destroyed,
                // nothing changes.
                EnemyTheSheWormBehaviour tempTarget = rece as EnemyTheSheWormBehaviour;
                if (tempTarget)
                {
                    // With bSerialize set, Value is converted by ConverterHelper.getFloatJson.
                    // Otherwise Value is unboxed directly, which throws InvalidCastException
                    // unless it holds a boxed float; a boxed double 2.0, for example, fails.
                    if (bSerialize)
                    {
                        tempTarget.XMinLimit = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.XMinLimit = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// XMaxLimitProperty
        /// </summary>
        public class XMaxLimitProperty : PropertyData
        {
            /// <summary>
            /// 初始化XMaxLimitProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public XMaxLimitProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // Same pattern as XMinLimitProperty, with the value written to XMaxLimit.
                EnemyTheSheWormBehaviour tempTarget = rece as EnemyTheSheWormBehaviour;
                if (tempTarget)
                {
                    if (bSerialize)
                    {
                        tempTarget.XMaxLimit = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.XMaxLimit = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// YMinLimitProperty
        /// </summary>
        public class YMinLimitProperty : PropertyData
        {

            /// <summary>
            /// 初始化YMinLimitProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public YMinLimitProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // Same pattern, with the value written to YMinLimit.
                EnemyTheSheWormBehaviour tempTarget = rece as EnemyTheSheWormBehaviour;
                if (tempTarget)
                {
                    if (bSerialize)
                    {
                        tempTarget.YMinLimit = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.YMinLimit = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// YMaxLimitProperty
        /// </summary>
        public class YMaxLimitProperty : PropertyData
        {
            /// <summary>
            /// 初始化YMaxLimitProperty
            /// </summary>
            /// <param name="name"></param>
            /// <param name="dirType"></param>
            public YMaxLimitProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// 加载信息
            /// </summary>
            public override void LoadData()
            {
                // Same pattern, with the value written to YMaxLimit.
                EnemyTheSheWormBehaviour tempTarget = rece as EnemyTheSheWormBehaviour;
                if (tempTarget)
                {
                    if (bSerialize)
                    {
                        tempTarget.YMaxLimit = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tempTarget.YMaxLimit = (float)Value;
                    }
                }
            }
        }
        #endregion
    }
}
