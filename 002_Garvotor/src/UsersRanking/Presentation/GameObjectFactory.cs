/*
 * Thin wrappers over Unity's Instantiate that clone an object, optionally under a parent
 * transform. Each returns either the clone or a component of type U from the clone's root object.
 * Overloads taking a Component clone that component's whole GameObject.
 */
using UnityEngine;

namespace UsersRanking.Presentation
{
    public class GameObjectFactory
    {
        public U CreateAndGetComponentWithParent<U>(Component original, Transform parent)
        {
            // With a parent and no world-space flag, Unity keeps the original's local position,
            // rotation and scale relative to the new parent.
            GameObject instantiated = Object.Instantiate(original.gameObject, parent);
            return instantiated.GetComponent<U>();
        }

        public U CreateAndGetComponentWithParent<U>(GameObject original, Transform parent)
        {
            GameObject instantiated = Object.Instantiate(original, parent);
            return instantiated.GetComponent<U>();
        }

        public GameObject CreateWithParent(GameObject original, Transform parent)
        {
            return Object.Instantiate(original, parent);
        }

        public U CreateAndGetComponent<U>(GameObject original)
        {
            GameObject instantiated = GameObject.Instantiate(original);
            return instantiated.GetComponent<U>();
        }

        public U CreateAndGetComponent<U>(Component original)
        {
            GameObject instantiated = GameObject.Instantiate(original.gameObject);
            return instantiated.GetComponent<U>();
        }

        public GameObject Create(GameObject original)
        {
            return GameObject.Instantiate(original);
        }
    }
}
