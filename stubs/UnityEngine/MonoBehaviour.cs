// Stands in for UnityEngine.MonoBehaviour: the game's scripts, called in Unity's order
// (Awake, OnEnable, Start before the first Update, Update, LateUpdate, OnDisable, OnDestroy) and running coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<string, MethodInfo> MethodCache = new Dictionary<string, MethodInfo>();

        [NonSerialized]
        internal bool awoken;
        [NonSerialized]
        internal bool enableCalled;
        [NonSerialized]
        internal bool started;
        [NonSerialized]
        private bool wasActive;

        public bool useGUILayout { get; set; }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>Calls Awake, OnEnable or OnDisable as the object's active state and this script's enabled state now ask.</summary>
        internal void RefreshState()
        {
            if (isDestroyed || owner == null || !owner.inScene)
            {
                return;
            }
            if (!owner.activeInHierarchy)
            {
                if (enableCalled)
                {
                    enableCalled = false;
                    CallMessage("OnDisable", null);
                }
                if (wasActive)
                {
                    wasActive = false;
                    Coroutines.StopAll(this);
                }
                return;
            }
            wasActive = true;
            if (!awoken)
            {
                awoken = true;
                CallMessage("Awake", null);
                if (isDestroyed || !owner.activeInHierarchy)
                {
                    return;
                }
            }
            if (enabled && !enableCalled)
            {
                enableCalled = true;
                CallMessage("OnEnable", null);
            }
            else if (!enabled && enableCalled)
            {
                enableCalled = false;
                CallMessage("OnDisable", null);
            }
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            if (enableCalled)
            {
                enableCalled = false;
                CallMessage("OnDisable", null);
            }
            Coroutines.StopAll(this);
            Invoker.CancelAll(this);
            if (awoken)
            {
                CallMessage("OnDestroy", null);
            }
            SceneObjects.RemoveBehaviour(this);
            base.DestroyNow();
        }

        internal bool HasMessage(string methodName)
        {
            return FindMethod(GetType(), methodName) != null;
        }

        /// <summary>Calls a message method the script declares (any access), logging what it throws the way the engine does.</summary>
        internal object CallMessage(string methodName, object argument)
        {
            var method = FindMethod(GetType(), methodName);
            if (method == null)
            {
                return null;
            }
            try
            {
                var parameters = method.GetParameters();
                return method.Invoke(this, parameters.Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                Debug.LogException(exception.InnerException ?? exception, this);
                return null;
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName)
        {
            var key = type.AssemblyQualifiedName + ":" + methodName;
            MethodInfo found;
            lock (MethodCache)
            {
                if (MethodCache.TryGetValue(key, out found))
                {
                    return found;
                }
            }
            for (var current = type; current != null && current != typeof(MonoBehaviour); current = current.BaseType)
            {
                foreach (var method in current.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == methodName && method.GetParameters().Length <= 1 && !method.IsGenericMethodDefinition)
                    {
                        if (found == null || method.GetParameters().Length == 0)
                        {
                            found = method;
                        }
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            lock (MethodCache)
            {
                MethodCache[key] = found;
            }
            return found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (isDestroyed || owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!", this);
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var routine = CallMessage(methodName, value) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            // Unlike the IEnumerator overload, an inactive object gives null here without the
            // error Unity logs, after the method has already been called.
            if (isDestroyed || owner == null || !owner.activeInHierarchy)
            {
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Invoker.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invoker.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invoker.CancelAll(this);
        }

        public void CancelInvoke(string methodName)
        {
            Invoker.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invoker.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invoker.IsInvoking(this, methodName);
        }
    }
}
