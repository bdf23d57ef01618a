/*
 * Holds static references to a main UI container and a popup container, and ShowingPopup picks
 * which of the two GetContainer, GetLastSibling, GetCanvas and GetOriginalOffsetY use.
 * SetParentTransform has to run before these are read, and SetPopupTransform before ShowingPopup
 * is set, because both fields start out null.
 */
using UnityEngine;
using UnityEngine.UI;
using Quadevel.Core.Utils.Extensions;

namespace Quadevel.Core.Utils {

    public static class QuadeVelCanvas {

        public static bool ShowingPopup = false;
        private static Canvas quadeVelCanvas;
        private static RectTransform container;
        private static RectTransform popupContainer;
        private static float originalOffsetY;

        public static void SetParentTransform(RectTransform parent) {
            container = parent;
            // Captures the container's bottom offset at registration, so later changes to the
            // container do not alter the stored value.
            originalOffsetY = container.offsetMin.y;
        }

        public static void SetPopupTransform(RectTransform rectTransform) {
            popupContainer = rectTransform;
            // Requests a RectMask2D on the popup's GameObject through GetOrAddComponent.
            popupContainer.gameObject.GetOrAddComponent<RectMask2D>();
        }

        public static RectTransform GetContainer() {
            return ShowingPopup ? popupContainer : container;
        }

        public static RectTransform GetLastSibling() {
            return ShowingPopup ? GetChildIfExists(popupContainer) : GetChildIfExists(container);
        }

        private static RectTransform GetChildIfExists(RectTransform parent) {
            // Returns the parent itself when it has no children.
            return parent.childCount > 0 ? parent.GetChild(parent.childCount - 1).GetComponent<RectTransform>() : parent;
        }

        public static Canvas GetCanvas() {
            return GetContainer().GetComponentInParent<Canvas>();
        }

        public static float GetOriginalOffsetY() {
            return ShowingPopup ? 0 : originalOffsetY;
        }
    }

}
