// Stand-in for LawSoft.Ioc's ISimpleIoc and its factory delegate Creator<T>: the service locator of each character.
using System;
using System.Collections.Generic;

namespace LawSoft.Ioc.Interface
{
    public delegate T Creator<T>();

    public interface ISimpleIoc
    {
        ISimpleIoc Register<T>(T instance);

        ISimpleIoc Register(object instance, Type type);

        ISimpleIoc Register<T>(Creator<T> factory, bool createInstanceImmediately = false);

        ISimpleIoc Register<TInterface, TClass>(bool autoresolve = false) where TClass : TInterface;

        bool IsRegistered<T>();

        T GetInstance<T>();

        object GetInstance(Type type);

        object GetInstanceWithoutRegister(Type type);

        IEnumerable<object> GetAllInstances();

        void Reset();
    }
}
