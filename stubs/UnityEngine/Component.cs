// Stand-in for Unity's UnityEngine.Component: something attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject
        {
            get { return Owner; }
        }

        public Transform transform
        {
            get { return Owner.transform; }
        }

        public override string name
        {
            get { return Owner.name; }
            set { Owner.name = value; }
        }

        public string tag
        {
            get { return Owner.tag; }
            set { Owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return Owner.CompareTag(tag);
        }

        public Component GetComponent(Type type)
        {
            return Owner.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return Owner.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return Owner.GetComponents<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return Owner.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return Owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return Owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return Owner.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return Owner.GetComponentsInParent<T>();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            return Owner.GetComponentsInParent<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            Owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            Owner.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Owner.SendMessage(methodName, value, options);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Owner.SendMessage(methodName, options);
        }
    }
}
