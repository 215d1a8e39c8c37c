// Stand-in for LawSoft.Ioc's SimpleIoc: a small container keyed by type. A registration is an instance or a factory
// (a class built by constructor injection from what is registered); instances are made on first request, and
// GetAllInstances makes them all. GetInstance of a type never registered gives null.
using System;
using System.Collections.Generic;
using System.Linq;
using LawSoft.Ioc.Interface;

namespace LawSoft.Ioc
{
    public class SimpleIoc : ISimpleIoc
    {
        private readonly Dictionary<Type, Func<object>> _factories = new Dictionary<Type, Func<object>>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public ISimpleIoc Register<T>(T instance)
        {
            return Register(instance, typeof(T));
        }

        public ISimpleIoc Register(object instance, Type type)
        {
            _factories[type] = () => instance;
            _instances[type] = instance;
            return this;
        }

        public ISimpleIoc Register<T>(Creator<T> factory, bool createInstanceImmediately = false)
        {
            return DoRegister(typeof(T), () => factory(), createInstanceImmediately);
        }

        public ISimpleIoc Register<TInterface, TClass>(bool autoresolve = false) where TClass : TInterface
        {
            return DoRegister(typeof(TInterface), () => GetInstanceWithoutRegister(typeof(TClass)), autoresolve);
        }

        public bool IsRegistered<T>()
        {
            return _factories.ContainsKey(typeof(T));
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T));
        }

        public object GetInstance(Type type)
        {
            object instance;
            if (_instances.TryGetValue(type, out instance))
            {
                return instance;
            }
            Func<object> factory;
            if (!_factories.TryGetValue(type, out factory))
            {
                return null;
            }
            instance = factory();
            _instances[type] = instance;
            return instance;
        }

        public object GetInstanceWithoutRegister(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var parameters = constructor.GetParameters()
                .Select(p => GetInstance(p.ParameterType) ?? (p.HasDefaultValue ? p.DefaultValue : null))
                .ToArray();
            return constructor.Invoke(parameters);
        }

        public IEnumerable<object> GetAllInstances()
        {
            return _factories.Keys.ToList().Select(GetInstance).ToList();
        }

        public void Reset()
        {
            _factories.Clear();
            _instances.Clear();
        }

        private ISimpleIoc DoRegister(Type type, Func<object> factory, bool createInstanceImmediately)
        {
            _factories[type] = factory;
            _instances.Remove(type);
            if (createInstanceImmediately)
            {
                GetInstance(type);
            }
            return this;
        }
    }
}
