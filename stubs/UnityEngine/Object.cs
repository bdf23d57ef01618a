// Stands in for UnityEngine.Object: the base of every engine object, with Unity's "destroyed equals null" rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        private static int nextInstanceId;

        private int instanceId = ++nextInstanceId;
        internal bool isDestroyed;
        internal bool isDestroyPending;
        internal bool keepOnLoad;
        private string objectName = string.Empty;

        public string name
        {
            get { return GetName(); }
            set { SetName(value ?? string.Empty); }
        }

        internal virtual string GetName()
        {
            return objectName;
        }

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        internal void RenewInstanceId()
        {
            instanceId = ++nextInstanceId;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object left, Object right)
        {
            var leftNull = IsNull(left);
            var rightNull = IsNull(right);
            if (leftNull || rightNull)
            {
                return leftNull && rightNull;
            }
            return ReferenceEquals(left, right);
        }

        public static bool operator !=(Object left, Object right)
        {
            return !(left == right);
        }

        public override bool Equals(object other)
        {
            var otherObject = other as Object;
            if (otherObject == null && other != null)
            {
                return false;
            }
            return this == otherObject;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        private static bool IsNull(Object value)
        {
            return ReferenceEquals(value, null) || value.isDestroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Cloner.Clone(original, parent);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = (T)Cloner.Clone(original, parent);
            var transform = Cloner.TransformOf(copy);
            if (transform != null)
            {
                transform.position = position;
                transform.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate<Object>(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Instantiate<Object>(original, position, rotation, parent);
        }

        public static void Destroy(Object target)
        {
            Destroy(target, 0f);
        }

        public static void Destroy(Object target, float delay)
        {
            if (IsNull(target))
            {
                return;
            }
            FrameLoop.ScheduleDestroy(target, delay);
        }

        public static void DestroyImmediate(Object target)
        {
            DestroyImmediate(target, false);
        }

        public static void DestroyImmediate(Object target, bool allowDestroyingAssets)
        {
            if (IsNull(target))
            {
                return;
            }
            target.DestroyNow();
        }

        /// <summary>Keeps a root object (and all below it) through scene loads; Unity ignores it for a child.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
            {
                return;
            }
            var transform = Cloner.TransformOf(target);
            if (transform == null)
            {
                target.keepOnLoad = true;
                return;
            }
            if (transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            transform.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            var found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = FindObjectsOfType(typeof(T));
            var result = new T[found.Length];
            Array.Copy(found, result, found.Length);
            return result;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var gameObject in SceneObjects.All())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(gameObject))
                {
                    found.Add(gameObject);
                }
                foreach (var component in gameObject.ComponentList)
                {
                    if (type.IsInstanceOfType(component) && component)
                    {
                        var behaviour = component as Behaviour;
                        if (behaviour == null || behaviour.enabled)
                        {
                            found.Add(component);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>Marks this object destroyed now; subclasses tear their parts down first.</summary>
        internal virtual void DestroyNow()
        {
            isDestroyed = true;
        }
    }
}
