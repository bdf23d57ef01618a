// Stands in for UnityEngine.GameObject: a named node holding components, with its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private readonly Transform ownTransform;
        private bool activeSelfValue = true;
        internal bool inScene;
        internal bool placeholder;
        /// <summary>Made by Resources as part of a blank placeholder prefab (or a copy of one).</summary>
        internal bool blank;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            inScene = !SceneObjects.BuildingAsset;
            blank = SceneObjects.BuildingAsset;
            // Every object gets a RectTransform here, whatever it is made for; Unity gives a plain
            // Transform unless RectTransform is among the component types the object is made with.
            ownTransform = new RectTransform();
            ownTransform.owner = this;
            ComponentList.Add(ownTransform);
            SceneObjects.Add(this);
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        /// <summary>
        /// Any string is kept; Unity throws when the tag being set is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool isStatic { get; set; }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue || isDestroyed)
                {
                    return false;
                }
                var parent = ownTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// Plain string equality; Unity also reports an error when otherTag is not a defined tag.
        /// </summary>
        public bool CompareTag(string otherTag)
        {
            return tag == otherTag;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            RefreshHierarchy();
        }

        internal void SetActiveQuietly(bool value)
        {
            activeSelfValue = value;
        }

        /// <summary>Brings every behaviour below this object up to date with its active state (Awake, OnEnable, OnDisable).</summary>
        internal void RefreshHierarchy()
        {
            foreach (var component in ComponentList.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.RefreshState();
                }
            }
            foreach (var child in ownTransform.ChildList.ToArray())
            {
                child.gameObject.RefreshHierarchy();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return ownTransform;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                AddRequired(required.m_Type0);
                AddRequired(required.m_Type1);
                AddRequired(required.m_Type2);
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                behaviour.RefreshState();
            }
            return component;
        }

        private void AddRequired(Type type)
        {
            if (type != null && GetComponent(type) == null)
            {
                AddComponent(type);
            }
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            ComponentList.Add(component);
            var behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                SceneObjects.AddBehaviour(behaviour);
            }
        }

        public T GetComponent<T>()
        {
            var found = GetComponent(typeof(T));
            // When nothing matches, HeldByPrefab may create the component instead of giving null
            // as Unity does, so a lookup can add a component to this object.
            return (T)(object)(found == null ? HeldByPrefab(typeof(T)) : found);
        }

        /// <summary>
        /// What a blank prefab's object holds though nothing made it yet: on a placeholder, the script its caller asks for;
        /// on any of its objects, the Animator its code plays (no clips exist here: a blank one).
        /// </summary>
        private Component HeldByPrefab(Type type)
        {
            var found = placeholder ? Resources.AddToPlaceholder(this, type) : null;
            if (found == null && blank && type == typeof(Animator))
            {
                found = AddComponent(type);
            }
            return found;
        }

        public Component GetComponent(Type type)
        {
            foreach (var component in ComponentList)
            {
                if (type.IsInstanceOfType(component) && !component.isDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (var component in ComponentList)
            {
                if (component.GetType().Name == type && !component.isDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            GetComponents(result);
            return result.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (var component in ComponentList)
            {
                if (component is T && !component.isDestroyed)
                {
                    results.Add((T)(object)component);
                }
            }
        }

        public Component[] GetComponents(Type type)
        {
            var result = new List<Component>();
            foreach (var component in ComponentList)
            {
                if (type.IsInstanceOfType(component) && !component.isDestroyed)
                {
                    result.Add(component);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentInChildren(typeof(T), includeInactive);
            // Same fallback as GetComponent<T>: a miss in the whole subtree may create the
            // component on this object itself, not on a child.
            return (T)(object)(found == null ? HeldByPrefab(typeof(T)) : found);
        }

        public Component GetComponentInChildren(Type type)
        {
            return GetComponentInChildren(type, false);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found, true);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found, false);
            var result = new T[found.Count];
            for (var i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public void GetComponentsInChildren<T>(List<T> results)
        {
            GetComponentsInChildren(false, results);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            CollectInChildren(type, includeInactive, found, false);
            return found.ToArray();
        }

        private bool CollectInChildren(Type type, bool includeInactive, List<Component> found, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return false;
            }
            foreach (var component in ComponentList)
            {
                if (type.IsInstanceOfType(component) && !component.isDestroyed)
                {
                    found.Add(component);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (var child in ownTransform.ChildList)
            {
                if (child.gameObject.CollectInChildren(type, includeInactive, found, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type)
        {
            return GetComponentInParent(type, false);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            var found = GetComponentsInParent(type, includeInactive);
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInParent<T>()
        {
            return GetComponentsInParent<T>(false);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var found = GetComponentsInParent(typeof(T), includeInactive);
            var result = new T[found.Length];
            for (var i = 0; i < found.Length; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            for (var current = ownTransform; current != null; current = current.parent)
            {
                var node = current.gameObject;
                if (!includeInactive && !node.activeInHierarchy)
                {
                    continue;
                }
                foreach (var component in node.ComponentList)
                {
                    if (type.IsInstanceOfType(component) && !component.isDestroyed)
                    {
                        found.Add(component);
                    }
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// options is ignored: a name that no behaviour answers does nothing, where Unity with
        /// RequireReceiver logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var component in ComponentList.ToArray())
            {
                var behaviour = component as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.CallMessage(methodName, value);
                }
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, options);
            foreach (var child in ownTransform.ChildList.ToArray())
            {
                child.gameObject.BroadcastMessage(methodName, value, options);
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                foreach (var gameObject in SceneObjects.All())
                {
                    if (gameObject.transform.parent == null && gameObject.activeInHierarchy)
                    {
                        var path = name.TrimStart('/');
                        var slash = path.IndexOf('/');
                        if (path.Substring(0, slash) == gameObject.name)
                        {
                            var found = gameObject.transform.Find(path.Substring(slash + 1));
                            if (found != null && found.gameObject.activeInHierarchy)
                            {
                                return found.gameObject;
                            }
                        }
                    }
                }
                return null;
            }
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject.name == name && gameObject.activeInHierarchy)
                {
                    return gameObject;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            // A tag that no object uses gives an empty array; Unity throws for a tag not defined
            // in the project.
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject.tag == tag && gameObject.activeInHierarchy)
                {
                    found.Add(gameObject);
                }
            }
            return found.ToArray();
        }

        internal override void DestroyNow()
        {
            if (isDestroyed)
            {
                return;
            }
            foreach (var child in ownTransform.ChildList.ToArray())
            {
                child.gameObject.DestroyNow();
            }
            for (var i = ComponentList.Count - 1; i >= 0; i--)
            {
                var behaviour = ComponentList[i] as MonoBehaviour;
                if (behaviour != null)
                {
                    behaviour.DestroyNow();
                }
            }
            ownTransform.DetachFromParent();
            foreach (var component in ComponentList)
            {
                component.isDestroyed = true;
            }
            SceneObjects.Remove(this);
            isDestroyed = true;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
