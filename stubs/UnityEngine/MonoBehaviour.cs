// Stand-in for Unity's engine core (UnityEngine): MonoBehaviour, its messages found by reflection, coroutines and Invoke. Plain.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        private static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        // The parameterless method of that name declared nearest to the runtime type (any access level).
        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            MethodInfo found;
            if (methodCache.TryGetValue((type, methodName), out found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length == 0)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methodCache[(type, methodName)] = found;
            return found;
        }

        // Calls a message if the script has it; an exception is printed and the game goes on, as the engine does.
        internal void SendMessageNow(string methodName)
        {
            MethodInfo m = FindMethod(GetType(), methodName);
            if (m == null)
            {
                return;
            }
            object result = null;
            try
            {
                result = m.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("exception: " + (e.InnerException ?? e));
            }
            // Any message that returns an IEnumerator, Update included, is started here as a
            // coroutine. Unity runs only some messages, such as Start, that way and reports an
            // error for an Update written as a coroutine.
            if (result is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        // Awake the first time the object is active, then OnEnable if enabled.
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessageNow("Awake");
            }
            if (enabledField && !destroyed && gameObject.activeInHierarchy)
            {
                SendMessageNow("OnEnable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.coroutines)
            {
                if (ReferenceEquals(c.owner, this))
                {
                    c.done = true;
                }
            }
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.invokes.Add(new EngineHost.PendingInvoke { owner = this, methodName = methodName, due = Time.now + time });
        }

        public void CancelInvoke()
        {
            EngineHost.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        }
    }
}
