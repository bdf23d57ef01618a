/*
 * Forwards pause and resume to every ItemRequestLifeCycle on this object and its children. The
 * components are looked up again on each call.
 */
using ItemRequests.Core.Infrastructure.Utils;
using UnityEngine;

namespace ItemRequests.Presentation.LifeCycles
{
    public class ItemRequestLifeCycleGroup : MonoBehaviour
    {
        public void OnPause()
        {
            ItemRequestLog.Info(this, "ItemRequestLifeCycle OnPause");
            // GetComponentsInChildren skips inactive objects by default, so disabled components
            // receive no pause or resume.
            var lifeCycle = GetComponentsInChildren<ItemRequestLifeCycle>();
            foreach (var itemRequestLifeCycle in lifeCycle)
            {
                itemRequestLifeCycle.OnPause();    
            }
        }
        
        public void OnResume(string referral)
        {
            ItemRequestLog.Info(this, "ItemRequestLifeCycle OnResume");
            var lifeCycle = GetComponentsInChildren<ItemRequestLifeCycle>();
            foreach (var itemRequestLifeCycle in lifeCycle)
            {                
                // The same referral is passed unchanged to each component.
                itemRequestLifeCycle.OnResume(referral);        
            }
        }
    }
}
