/*
 * Base character component that gives each character a unique id and its own service container. It
 * holds facing direction, tag and color state, raises change events for them, and serializes the
 * facing into a property set. Awake wires things in a fixed order: default renderer, transform
 * service registration, per-component configuration, a StatusManager if absent, the subclass
 * Initial hook and, in play mode only, a coroutine that starts every ICoroutineService in the
 * container. Those coroutines are kept in a list so OnDisable stops them and OnEnable starts them
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LawSoft.Ioc;
using LawSoft.Ioc.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service;
using UnityEngine;

namespace Brivenex.AC.Controller
{
    [Serializable]
    [ExecuteInEditMode]
    [DisallowMultipleComponent]
    public abstract class CharBasicController : PropertyReceiver, ISupportCoroutine, ICharBasicController
    {
        /// <summary>
        /// Serialized but hidden, so the facing is saved while being changed through CurrentDir.
        /// </summary>
        [SerializeField] [HideInInspector] private DirectionType _currentDir;

        /// <summary>
        /// Colors currently multiplied into _color; the set blocks applying the same color twice,
        /// so each removal undoes exactly one earlier multiply.
        /// </summary>
        private readonly HashSet<Color> _colors = new HashSet<Color>();

        /// <summary>
        /// Enumerators started by InitialService, kept so disable and enable can stop and restart
        /// the same instances.
        /// </summary>
        private readonly List<IEnumerator> _couroutineList = new List<IEnumerator>();

        private readonly string _id = Guid.NewGuid().ToString("D");

        /// <summary>
        /// Each character owns its own container, so services registered here are not shared
        /// between characters.
        /// </summary>
        private readonly ISimpleIoc _serviceLocator = new SimpleIoc();

        /// <summary>
        /// Running product of the colors in _colors, starting from white.
        /// </summary>
        private Color _color = Color.white;

        [NonSerialized] public Renderer TargetRender;

        private Transform _tr;

        private ITransformService _transformService;

        public event EventHandler OnDirectionChanged;

        public event EventHandler<ColorEventArgs> OnColorChanged;

        /// <summary>
        /// 需知道Tag的改变有哪些组件
        /// </summary>
        public event EventHandler OnTagChanged;

        /// <summary>
        /// 需知道组件自行销毁需做哪些动作
        /// </summary>
        public event EventHandler OnDestroyed;

        /// <summary>
        /// Service相关容器，可提供用户自定义服务
        /// </summary>
        public ISimpleIoc ServiceLocator
        {
            get { return _serviceLocator; }
        }

        [ExposeProperty]
        public DirectionType CurrentDir
        {
            get { return _currentDir; }
            // Raises OnDirectionChanged, with the GameObject as sender, only when the value
            // actually changes; setting the same direction again is silent.
            set
            {
                var isChange = _currentDir != value;
                _currentDir = value;
                if (isChange && OnDirectionChanged != null)
                {
                    OnDirectionChanged(gameObject, System.EventArgs.Empty);
                }
            }
        }

        public string Id
        {
            get { return _id; }
        }

        public string Tag
        {
            get { return tag; }
            set
            {
                // Compared before assigning, since afterwards the tag would always match.
                bool isChange = !CompareTag(value);
                tag = value;
                if (isChange && OnTagChanged != null)
                {
                    OnTagChanged(this, System.EventArgs.Empty);
                }
            }
        }

        public string Name
        {
            get { return name; }
        }

        public int Layer
        {
            get { return gameObject.layer; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// 角色行进相关服务
        /// </summary>
        public ITransformService TransformService
        {
            get { return _transformService; }
        }

        private void Awake()
        {
            // An assigned renderer is kept; otherwise the first MeshRenderer in the children is
            // used.
            if (TargetRender == null)
            {
                TargetRender = GetComponentInChildren<MeshRenderer>();
            }
            // _tr must be set before GetInstance, because the registered factory builds
            // TransformService from it.
            _tr = transform;
            ServiceLocator.Register<ITransformService>(() => new TransformService(_tr));
            _transformService = ServiceLocator.GetInstance<ITransformService>();
            // Runs before StatusManager is added and before Initial, so configuration sees only
            // the components already on the object.
            InitialConfig();
            //Status Manager
            var statusMgr = GetComponent<StatusManager>();
            if (statusMgr == null)
            {
                gameObject.AddComponent<StatusManager>();
            }

            // Subclass hook; EnemyController uses it to register with EnemyManager.
            Initial();

            // The class also runs in edit mode, so service coroutines start only during play.
            if (Application.isPlaying)
            {
                StartCoroutine(InitialService());
            }
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// 由表情/AI对角色设定外来颜色影响
        /// 使用色彩相乘的方式来设定影响效果
        /// </summary>
        public void SetColor(Color color, bool isRemove = false)
        {
            // Adding multiplies the color into _color with ColorHelper.Multiply, and removing
            // reverses it with ColorHelper.RemoveMultiply. Adding a color already present, or
            // removing one that is absent, returns without raising OnColorChanged.
            Color current;

            if (!isRemove)
            {
                //do not set existing value
                if (_colors.Contains(color))
                {
                    return;
                }
                current = ColorHelper.Multiply(_color, color);
                _color = current;
                _colors.Add(color);
            }
            else
            {
                if (!_colors.Contains(color))
                {
                    return;
                }
                current = ColorHelper.RemoveMultiply(_color, color);
                _color = current;
                _colors.Remove(color);
            }
            if (OnColorChanged != null)
            {
                OnColorChanged(this, new ColorEventArgs(current));
            }
        }

        public void SetDir(DirectionType dirEnum)
        {
            CurrentDir = dirEnum;
        }

        public void Destroy()
        {
            // The service container is cleared in every mode; the GameObject itself is destroyed
            // only during play.
            ServiceLocator.Reset();
            if (Application.isPlaying)
            {
                if (gameObject != null)
                {
                    Destroy(gameObject);
                }
            }
        }

        protected virtual void Initial()
        {
        }

        private void OnDisable()
        {
            // A stopped enumerator keeps its position, so OnEnable resumes the same instances
            // where they left off rather than starting them over.
            var couroutineList = _couroutineList;
            if (couroutineList != null)
            {
                foreach (var coroutine in couroutineList)
                {
                    StopCoroutine(coroutine);
                }
            }
        }

        private void OnEnable()
        {
            // The list is still empty on the first enable after Awake, because InitialService
            // fills it a frame later.
            var couroutineList = _couroutineList;
            if (couroutineList != null)
            {
                foreach (var coroutine in couroutineList)
                {
                    StartCoroutine(coroutine);
                }
            }
        }

        protected virtual void OnDestroy()
        {
            if (OnDestroyed != null)
            {
                OnDestroyed(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// 开启协同重新初始
        /// </summary>
        /// <returns></returns>
        private IEnumerator InitialService()
        {
            // Waits a frame before collecting services, so registrations made later in the same
            // frame are included.
            yield return 1;
            //Initial Coroutine
            foreach (object instance in ServiceLocator.GetAllInstances())
            {
                if (instance is ICoroutineService)
                {
                    var coroutine = ((ICoroutineService)instance).ExecuteCoroutine();
                    _couroutineList.Add(coroutine);
                    StartCoroutine(coroutine);
                }
            }
        }

        private void InitialConfig()
        {
            // Every component on the GameObject, including this one, is passed to
            // ConfigHelper.Config along with this controller.
            var components = gameObject.GetComponents<Component>();
            foreach (var cmpnt in components)
            {
                ConfigHelper.Config(cmpnt, this);
            }
        }

        #region 继承PropertyReceiver

        public override PropertySet GetPropertySet()
        {
            // The base call fills propertySet, and CurrentDir is appended to it.
            base.GetPropertySet();
            propertySet.addProperty(new CurrentDirProperty("CurrentDir", CurrentDir));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Uses the runtime type, so subclasses report their own name unless they override
            // this.
            return GetType().FullName;
        }

        #endregion

        #region ISupportCoroutine

        /// <summary>
        /// These explicit members forward to MonoBehaviour's coroutine methods, so callers holding
        /// ISupportCoroutine run coroutines on this component.
        /// </summary>
        Coroutine ISupportCoroutine.StartCoroutine(IEnumerator coroutineEnumerator)
        {
            return StartCoroutine(coroutineEnumerator);
        }

        Coroutine ISupportCoroutine.StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName);
        }

        void ISupportCoroutine.StopCoroutine(string methodName)
        {
            StopCoroutine(methodName);
        }

        void ISupportCoroutine.StopCoroutine(IEnumerator routine)
        {
            StopCoroutine(routine);
        }

        #endregion

        #region 各属性

        #region 朝向	

        public class CurrentDirProperty : PropertyData
        {
            public CurrentDirProperty(string name, DirectionType dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                // With bSerialize set, Value is read as an integer through ConverterHelper.getInt
                // before the enum cast; otherwise it is cast directly. Assigning through
                // CurrentDir raises OnDirectionChanged when the loaded facing differs.
                var target = this.rece as CharBasicController;
                if (target)
                {
                    if (bSerialize)
                    {
                        target.CurrentDir = (DirectionType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        target.CurrentDir = (DirectionType)Value;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
