using UnityEngine;

namespace ItemRequests.Presentation.UnityInfrastructure
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// The component of type T on the object, or null when it has none.
        /// </summary>
        public static T GetComponentOrDefault<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component == null ? null : component;
        }
    }
}
