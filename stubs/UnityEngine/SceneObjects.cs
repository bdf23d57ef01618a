// Part of the UnityEngine stand-in: the objects that live in the running scene, in the order they came.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class SceneObjects
    {
        private static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        /// <summary>True while the stand-in builds an asset (a prefab), whose objects are not in the scene.</summary>
        internal static bool BuildingAsset;

        internal static void Add(GameObject gameObject)
        {
            if (gameObject.inScene)
            {
                Objects.Add(gameObject);
            }
        }

        internal static void Remove(GameObject gameObject)
        {
            Objects.Remove(gameObject);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            if (behaviour.gameObject.inScene)
            {
                Behaviours.Add(behaviour);
            }
        }

        internal static void RemoveBehaviour(MonoBehaviour behaviour)
        {
            Behaviours.Remove(behaviour);
        }

        internal static GameObject[] All()
        {
            return Objects.ToArray();
        }

        internal static MonoBehaviour[] AllBehaviours()
        {
            return Behaviours.ToArray();
        }

        internal static void Clear()
        {
            Objects.Clear();
            Behaviours.Clear();
        }
    }
}
