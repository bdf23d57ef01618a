/*
 * Base for screens and popups created by the navigator. Pause and resume are required, OnCreate is
 * optional, and popups start at GetInitialPosition.
 */
using UnityEngine;

namespace Almenix.Presentation.Navigations
{
    public abstract class ScreenLifeCycle : MonoBehaviour
    {
        public abstract void OnPause();

        public abstract void OnResume(string referral);

        public virtual void OnCreate(Bundle bundle)
        {
        }

        public Vector3 GetInitialPosition()
        {
            return Vector3.zero;
        }
    }
}
