// The engine stand-in's messages (found by name by reflection), coroutines and Invoke timers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeTimer> _invokes = new List<InvokeTimer>();

        private sealed class InvokeTimer
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Due;
            public float Repeat;
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!_methods.TryGetValue(type, out byName))
            {
                _methods[type] = byName = new Dictionary<string, MethodInfo>();
            }
            var key = name + "/" + argCount;
            MethodInfo found;
            if (byName.TryGetValue(key, out found))
            {
                return found;
            }
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (var method in t.GetMethods(AnyInstance))
                {
                    if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length <= 1
                        && (method.GetParameters().Length == argCount || (found == null && method.GetParameters().Length == 0)))
                    {
                        found = method;
                        if (method.GetParameters().Length == argCount)
                        {
                            break;
                        }
                    }
                }
            }
            byName[key] = found;
            return found;
        }

        // Calls the message on the script if it has it; an IEnumerator result runs as a coroutine. False when there is no such method.
        internal static bool CallMessage(object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null)
            {
                return false;
            }
            object result = null;
            try
            {
                result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            var routine = result as IEnumerator;
            var mono = target as MonoBehaviour;
            if (routine != null && mono != null)
            {
                StartCoroutine(mono, routine, null);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            var received = false;
            foreach (var component in go.Components.ToArray())
            {
                var mono = component as MonoBehaviour;
                if (mono != null && !mono.Destroyed)
                {
                    received |= value == null ? CallMessage(mono, name) : CallMessage(mono, name, value);
                }
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value)
        {
            var method = FindMethod(owner.GetType(), methodName, value == null ? 0 : 1);
            var routine = (IEnumerator)method.Invoke(owner, method.GetParameters().Length == 0 ? null : new[] { value });
            return StartCoroutine(owner, routine, methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.Owner.Live || !owner.Owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { Owner = owner, Routine = routine, MethodName = methodName };
            _coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (coroutine.Done)
            {
                return;
            }
            if (!more)
            {
                coroutine.Done = true;
                _coroutines.Remove(coroutine);
                foreach (var waiter in coroutine.Waiters.ToArray())
                {
                    if (!waiter.Done)
                    {
                        Advance(waiter);
                    }
                }
                return;
            }
            var current = coroutine.Routine.Current;
            coroutine.WaitFrame = Time.frameCount;
            var seconds = current as WaitForSeconds;
            if (seconds != null)
            {
                coroutine.WaitUntil = Time.time + seconds.Seconds;
            }
            var inner = current as IEnumerator;
            if (inner != null)
            {
                current = StartCoroutine(coroutine.Owner, inner, null);
            }
            var other = current as Coroutine;
            if (other != null && !other.Done)
            {
                other.Waiters.Add(coroutine);
            }
            coroutine.Waiting = current;
        }

        // phase: null for the frame's coroutine step (after Update), or typeof(WaitForFixedUpdate) / typeof(WaitForEndOfFrame).
        private static void ResumeCoroutines(Type phase)
        {
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (coroutine.Done)
                {
                    continue;
                }
                var waiting = coroutine.Waiting;
                var kind = waiting is WaitForFixedUpdate || waiting is WaitForEndOfFrame ? waiting.GetType() : null;
                if (kind != phase || (kind != typeof(WaitForEndOfFrame) && Time.frameCount <= coroutine.WaitFrame))
                {
                    continue;
                }
                var other = waiting as Coroutine;
                if ((waiting is WaitForSeconds && Time.time + 0.0001f < coroutine.WaitUntil) || (other != null && !other.Done))
                {
                    continue;
                }
                Advance(coroutine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var coroutine in _coroutines.ToArray())
            {
                if (coroutine.Owner == owner && match(coroutine))
                {
                    coroutine.Done = true;
                    _coroutines.Remove(coroutine);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            _invokes.Add(new InvokeTimer { Owner = owner, Name = methodName, Due = Time.time + time, Repeat = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            _invokes.RemoveAll(i => i.Owner == owner && (methodName == null || i.Name == methodName));
        }

        private static void RunInvokes()
        {
            foreach (var invoke in _invokes.ToArray())
            {
                if (!_invokes.Contains(invoke) || invoke.Due > Time.time + 0.0001f)
                {
                    continue;
                }
                if (invoke.Repeat > 0f)
                {
                    invoke.Due += invoke.Repeat;
                }
                else
                {
                    _invokes.Remove(invoke);
                }
                CallMessage(invoke.Owner, invoke.Name);
            }
        }
    }
}
