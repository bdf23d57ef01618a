/*
 * Toast view that is placed under a parent RectTransform and then shows a message.
 */
using UnityEngine;

namespace Garvotor.Presentation.Views.Toasts
{
    public interface IToast
    {
        void SetParent(RectTransform parent);
        void Show(string message);
    }
}
