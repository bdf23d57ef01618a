/*
 * Lists the children of a GameObject that are active in the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Garvotor.Sylania.Utils
{
    public static class GameObjectExtensions
    {
        public static List<GameObject> GetActiveChilds(this GameObject gameObject)
        {
            // Enumerating a Transform yields only its direct children, so grandchildren are left
            // out. A child is also dropped when it or any of its ancestors is inactive.
            return gameObject
                    .transform
                    .Cast<Transform>()
                    .Select(transform => transform.gameObject)
                    .Where(IsActive())
                    .ToList();
        }

        private static Func<GameObject, bool> IsActive()
        {
            return screen => screen.activeInHierarchy;
        }
    }
}
