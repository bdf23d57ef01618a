/*
 * Base class for item-request components that receive pause and resume; OnCreate does nothing by
 * default and GetInitialPosition always returns the origin.
 */
using UnityEngine;

namespace ItemRequests.Presentation.LifeCycles
{
    public abstract class ItemRequestLifeCycle : MonoBehaviour
    {        
        public virtual void OnCreate(ItemRequestBundle bundle)
        {
            
        }

        public Vector3 GetInitialPosition()
        {
            return new Vector3(0f, 0f, 0f);
        }
        
        public abstract void OnPause();
        
        public abstract void OnResume(string referral);
    }
}
