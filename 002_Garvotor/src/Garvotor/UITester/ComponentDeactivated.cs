/*
 * Conditions that wait for a component or game object to become inactive or be destroyed. The
 * Deactivated variants need the object to still exist, checked with Unity's object-to-bool
 * conversion. They proceed when activeInHierarchy is false, which is also the case when a parent
 * is inactive. The Dissapeared variants proceed when the reference is null or the object has been
 * destroyed.
 */
using UnityEngine;

namespace Garvotor.UITester
{
    public class ComponentDeactivated : Condition
    {
        private Component comp;

        public ComponentDeactivated (Component comp)
        {
            Configure(Condition);
            this.comp = comp;
        }

        private bool Condition()
        {
            return comp && !comp.gameObject.activeInHierarchy; 
        }
    }

    public class ComponentDissapeared : Condition
    {
        private Component comp;
        public ComponentDissapeared(Component comp)
        {
            Configure(Condition);
            this.comp = comp;
        }

        private bool Condition()
        {
            return !comp;
        }
    }

    public class GameObjectDeactivated : Condition
    {
        private GameObject gameObject;

        public GameObjectDeactivated(GameObject gameObject)
        {
            Configure(Condition);
            this.gameObject = gameObject;
        }

        private bool Condition()
        {
            return gameObject && !gameObject.activeInHierarchy;
        }
    }

    public class GameObjectDissapeared : Condition
    {
        private GameObject gameObject;

        public GameObjectDissapeared(GameObject gameObject)
        {
            Configure(Condition);
            this.gameObject = gameObject;
        }

        private bool Condition()
        {
            return !gameObject;
        }
    }
}
