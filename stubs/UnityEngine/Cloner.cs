// Part of the UnityEngine stand-in: Object.Instantiate. Copies a GameObject's hierarchy with its components and
// their serialized fields (public or [SerializeField]), pointing references inside the copy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;

        internal static Transform TransformOf(Object target)
        {
            var gameObject = target as GameObject;
            if (gameObject != null)
            {
                return gameObject.transform;
            }
            var component = target as Component;
            return component == null ? null : component.transform;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var sourceRoot = TransformOf(original);
            if (sourceRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(), false);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var rootCopy = CopyHierarchy(sourceRoot.gameObject, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map, IsEngineType(pair.Key.GetType()));
                }
            }
            rootCopy.name = sourceRoot.gameObject.name + "(Clone)";
            if (parent != null)
            {
                rootCopy.transform.SetParent(parent, false);
            }
            rootCopy.RefreshHierarchy();
            return map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var wasBuildingAsset = SceneObjects.BuildingAsset;
            SceneObjects.BuildingAsset = false;
            GameObject copy;
            try
            {
                copy = new GameObject(source.name);
            }
            finally
            {
                SceneObjects.BuildingAsset = wasBuildingAsset;
            }
            copy.SetActiveQuietly(source.activeSelf);
            copy.placeholder = source.placeholder;
            copy.blank = source.blank;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.ComponentList)
            {
                if (component is Transform || component.isDestroyed)
                {
                    continue;
                }
                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                var behaviour = component as Behaviour;
                if (behaviour != null)
                {
                    ((Behaviour)componentCopy).SetEnabledQuietly(behaviour.enabled);
                }
                copy.Attach(componentCopy);
                map[component] = componentCopy;
            }
            foreach (var child in source.transform.ChildList)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.SetParentQuietly(copy.transform);
            }
            return copy;
        }

        private static bool IsEngineType(Type type)
        {
            return type.Assembly == typeof(Object).Assembly;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, bool allFields)
        {
            for (var type = source.GetType(); type != null && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                if (type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
                {
                    continue;
                }
                var engineType = allFields || IsEngineType(type);
                foreach (var field in type.GetFields(InstanceFields))
                {
                    if (field.IsNotSerialized || field.IsInitOnly && !engineType || !engineType && !IsSerialized(field))
                    {
                        continue;
                    }
                    object copy;
                    if (TryCopyValue(field.GetValue(source), map, engineType, 0, out copy))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
        }

        /// <summary>Copies a serialized value; false for a value Unity would not serialize (the copy keeps its own).</summary>
        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, bool shareOthers, int depth, out object copy)
        {
            copy = value;
            // A null field stays null in the copy; Unity's serializer instead gives a null field
            // of the project's own serializable class a new instance.
            if (value == null)
            {
                return true;
            }
            var unityObject = value as Object;
            if (unityObject != null)
            {
                Object mapped;
                if (map.TryGetValue(unityObject, out mapped))
                {
                    copy = mapped;
                }
                return true;
            }
            var type = value.GetType();
            // A serializable struct of the project's own is copied field by field, like a class, so the object
            // references it holds point at the copies too.
            if (type.IsValueType && (type.IsPrimitive || type.IsEnum || !type.IsSerializable || type.Assembly == typeof(object).Assembly || IsEngineType(type)) || value is string)
            {
                return true;
            }
            if (depth >= MaxDepth)
            {
                return false;
            }
            var array = value as Array;
            if (array != null)
            {
                var arrayCopy = (Array)array.Clone();
                for (var i = 0; i < arrayCopy.Length; i++)
                {
                    object item;
                    arrayCopy.SetValue(TryCopyValue(array.GetValue(i), map, shareOthers, depth + 1, out item) ? item : null, i);
                }
                copy = arrayCopy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    object item;
                    list.Add(TryCopyValue(element, map, shareOthers, depth + 1, out item) ? item : null);
                }
                copy = list;
                return true;
            }
            if (type.IsSerializable && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                copy = constructor != null ? constructor.Invoke(null) : FormatterServices.GetUninitializedObject(type);
                CopyFields(value, copy, map, false);
                return true;
            }
            return shareOthers;
        }
    }
}
