/*
 * ScreenLifeCycle's hooks for widgets; AlmenixLifeCycle broadcasts only to ScreenLifeCycle, so it
 * never reaches these.
 */
using UnityEngine;

namespace Almenix.Presentation.Navigations
{
    public abstract class WidgetLifeCycle : MonoBehaviour
    {
        public abstract void OnPause();

        public abstract void OnResume(string referral);

        public virtual void OnCreate(Bundle bundle)
        {
        }
    }
}
