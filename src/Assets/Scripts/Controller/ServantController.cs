/*
 * Acts as a character controller that is a MonoBehaviour with its own service container. Awake
 * registers a transform service and passes every component on the GameObject to ConfigHelper. It
 * then marks the object to survive scene loads and starts a Unity coroutine for each container
 * instance that is an ICoroutineService. Through the explicit ISupportCoroutine methods, services
 * can start and stop coroutines on this MonoBehaviour. Tag changes raise OnTagChanged, but only
 * when the new tag differs from the old one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LawSoft.Ioc;
using LawSoft.Ioc.Interface;
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Interface.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Service;

namespace Brivenex.AC.Controller
{
    public class ServantController : UnityEngine.MonoBehaviour, ISupportCoroutine, ICharBasicController
    {
        /// <summary>
        /// Each controller owns its own container, so registered services are never shared between
        /// controllers.
        /// </summary>
        private readonly SimpleIoc _simpleIoc = new SimpleIoc();
        /// <summary>
        /// The "D" format gives a hyphenated 32-digit GUID, created once for each instance.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("D");
        private ITransformService _transformService;
        public event EventHandler OnDirectionChanged;
        public event EventHandler<ColorEventArgs> OnColorChanged;
        public event EventHandler OnDestroyed;

        public ISimpleIoc ServiceLocator
        {
            get { return _simpleIoc; }
        }

        public DirectionType CurrentDir { get; set; }

        public string Id
        {
            get { return _id; }
            // Assignments are discarded, so Id always keeps the GUID created at construction.
            set
            {
            }
        }

        public string Tag
        {
            get { return tag; }
            set
            {
                // Compares before assigning; after the assignment the tag would always match and
                // the change would be lost.
                var changed = !CompareTag(value);
                tag = value;

                if (changed && OnTagChanged != null)
                {
                    OnTagChanged(this, System.EventArgs.Empty);
                }
            }
        }

        public int Layer
        {
            get { return gameObject.layer; }
        }

        public string Name
        {
            get { return gameObject.name; }
        }

        public ITransformService TransformService
        {
            get { return _transformService; }
        }

        public event EventHandler OnTagChanged;

        public void SetColor(UnityEngine.Color color, bool isRemove = false)
        {
        }

        /// <summary>
        /// Only stores the direction.
        /// </summary>
        public void SetDir(DirectionType dirEnum)
        {
            CurrentDir = dirEnum;
        }

        public void Destroy()
        {
            // Unity removes the object at the end of the current frame, not immediately.
            UnityEngine.Object.Destroy(gameObject);
        }

        private void Awake()
        {
            // The transform service is registered first, so it is already in the container while
            // the components are configured.
            _simpleIoc.Register<ITransformService>(
                    () => new TransformService(transform), true);
            _transformService = _simpleIoc.GetInstance<ITransformService>();

            var components = gameObject.GetComponents<UnityEngine.Component>();
            foreach (var component in components)
            {
                ConfigHelper.Config(component, this);
            }

            // Keeps this GameObject alive across scene loads.
            DontDestroyManager.Instance.Add(gameObject);

            // Runs after configuration, so it covers every instance the container holds at that
            // point, including any added while components were configured.
            foreach (var instance in _simpleIoc.GetAllInstances())
            {
                if (instance is ICoroutineService)
                    StartCoroutine((instance as ICoroutineService).ExecuteCoroutine());
            }
        }

        /// <summary>
        /// The explicit interface methods forward to the MonoBehaviour methods of the same name, so
        /// the coroutines run on this object.
        /// </summary>
        UnityEngine.Coroutine ISupportCoroutine.StartCoroutine(IEnumerator coroutineEnumerator)
        {
            return StartCoroutine(coroutineEnumerator);
        }

        UnityEngine.Coroutine ISupportCoroutine.StartCoroutine(string methodName)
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
        
    }
}
