/*
 * Displays a text message as a toast by loading a prefab from Resources and stretching it over a
 * parent RectTransform for a set due time. Create fixes the style id and due time, and SetParent
 * supplies the parent, which Show needs to have been set first. A static field shared by every
 * instance remembers the view last shown, so each Show hides that view before creating, showing
 * and recording the new one.
 */
using Garvotor.Presentation.Views.Toasts;
using System;
using UnityEngine;

namespace Garvotor.Presentation.Views.Toasts
{
    public class CustomToast : IToast
    {
        /// <summary>
        /// Static, so it holds the view last shown by any CustomToast instance, not only this one.
        /// </summary>
        private static CustomToastView showingToastView;
        private string styleId;
        private TimeSpan dueTime;
        private RectTransform parent;

        public CustomToast() { }

        public void Show(string message)
        {
            HideShowingToast();
            // The parent is whatever SetParent last stored; it stays null if SetParent was never
            // called.
            CustomToastView customToastView = CreateToastView(message, parent);
            customToastView.Show(dueTime);
            SaveShowingToast(customToastView);

        }

        private static void HideShowingToast()
        {
            if (showingToastView != null)
            {
                showingToastView.Hide();
            }
        }

        /// <summary>
        /// Needs a prefab named "CustomToast" under a Resources folder whose root carries a
        /// CustomToastView. Without it, the cast or GetComponent yields null and the following line
        /// throws.
        /// </summary>
        private CustomToastView CreateToastView(string message, RectTransform parent)
        {
            UnityEngine.Object prefab = Resources.Load("CustomToast");
            GameObject toastInstance = UnityEngine.Object.Instantiate(prefab) as GameObject;
            CustomToastView toast = toastInstance.GetComponent<CustomToastView>();
            toast.Init(styleId, message);
            var rt = toast.GetComponent<RectTransform>();
            rt.SetParent(parent);
            rt.localScale = Vector3.one;
            rt.SetAsLastSibling();
            // Anchors at 0 and 1 with zero offsets make the toast fill its parent, and
            // SetAsLastSibling draws it above earlier siblings.
            rt.anchorMin = new Vector2(0, 0);
            rt.anchorMax = new Vector2(1, 1);
            rt.offsetMax = Vector2.zero;
            rt.offsetMin = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.anchoredPosition = Vector2.zero;
            return toast;
        }

        private static void SaveShowingToast(CustomToastView toastView)
        {
            showingToastView = toastView;
        }

        /// <summary>
        /// The parent is not set here, so callers still need SetParent before Show.
        /// </summary>
        public static CustomToast Create(string styleId, TimeSpan dueTime)
        {
            return new CustomToast()
            {
                styleId = styleId,
                dueTime = dueTime
            };
        }

        public void SetParent(RectTransform parent)
        {
            this.parent = parent;
        }
    }
}
