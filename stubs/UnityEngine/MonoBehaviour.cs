// Stand-in for the Unity engine's MonoBehaviour and its messages sent by name (UnityEngine), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool held;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool onEnableSent;
        [NonSerialized] internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Coroutines.invokes.Add(new Coroutines.InvokeCall { owner = this, method = methodName, due = Time.timeAsDouble + time });
        }

        public void CancelInvoke()
        {
            Coroutines.invokes.RemoveAll(i => i.owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Coroutines.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    /// <summary>Finds message methods by name, private and inherited ones included, and calls them.</summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name == name && !m.IsGenericMethodDefinition
                        && (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the behaviour has it; an exception is logged, as the engine does.</summary>
        internal static object Send(MonoBehaviour b, string name, Object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name, arg?.GetType());
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, arg == null ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
