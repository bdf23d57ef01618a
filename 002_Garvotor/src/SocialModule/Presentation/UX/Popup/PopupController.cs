using UnityEngine;

namespace SocialModule.Presentation.UX.Popup
{
    public static class PopupController
    {
        /// <summary>
        /// Popups open at their parent's origin.
        /// </summary>
        public static Vector3 GetInitialPosition()
        {
            return Vector3.zero;
        }
    }
}
