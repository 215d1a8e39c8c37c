// Stand-in for Unity's UnityEngine.GameObject: a named thing in the world holding components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool Live;
        internal bool KeptOnLoad;
        // Set while it is being destroyed: as Unity, it is inactive when its OnDestroy messages run.
        internal bool Dying;

        private readonly Transform _transform;
        private bool _activeSelf = true;
        private string _tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform.Owner = this;
            Components.Add(_transform);
            EngineHost.Created(this);
        }

        public GameObject(string name, params Type[] components)
            : this(name)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return _tag; }
            // Any string is accepted here, where Unity throws for a tag that is not defined in its
            // tag list.
            set { _tag = value; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                var parent = _transform.parent;
                return _activeSelf && !Dying && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        internal void SetActiveSelf(bool value)
        {
            _activeSelf = value;
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            if (value)
            {
                _activeSelf = true;
                EngineHost.Wake(this);
            }
            else
            {
                EngineHost.Sleep(this);
                _activeSelf = false;
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Owner = this;
            Components.Add(component);
            var mono = component as MonoBehaviour;
            if (mono != null)
            {
                EngineHost.Added(mono);
            }
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in Components)
            {
                if (type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var component in Components)
            {
                if (component.GetType().Name == type || component.GetType().FullName == type)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var component in Components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public Component[] GetComponents(Type type)
        {
            return Components.FindAll(type.IsInstanceOfType).ToArray();
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            Collect(result, false, false);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(result, true, includeInactive);
            return result.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            var all = GetComponentsInParent<T>(false);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var result = new List<T>();
            for (var t = _transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    t.gameObject.Collect(result, false, true);
                }
            }
            return result.ToArray();
        }

        private void Collect<T>(List<T> result, bool children, bool includeInactive)
        {
            if (children && !includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (var component in Components)
            {
                if (component is T)
                {
                    result.Add((T)(object)component);
                }
            }
            if (children)
            {
                foreach (var child in _transform.Children)
                {
                    child.gameObject.Collect(result, true, includeInactive);
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null);
        }

        /// <summary>
        /// Nothing is reported here when no object in the tree has the method; Unity's overload
        /// defaults to RequireReceiver and then logs an error.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            EngineHost.SendMessage(this, methodName, parameter);
            foreach (var child in _transform.Children.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, parameter);
            }
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here; Unity throws for a tag that is not
            // defined.
            return EngineHost.Objects.FindAll(go => go.CompareTag(tag) && go.activeInHierarchy && !go.Destroyed).ToArray();
        }
    }
}
