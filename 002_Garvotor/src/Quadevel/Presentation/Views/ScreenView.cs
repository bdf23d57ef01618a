/*
 * Screen view with its RectTransform, visibility hooks where OnVisible receives a referral string,
 * and a view name that can be set and read back.
 */
using UnityEngine;

namespace Quadevel.Presentation.Views
{
    public interface ScreenView
    {
        RectTransform RectTransform { get; }

        void OnVisible(string referral);

        void OnInvisible();
        
        void SetViewName(string value);

        string GetViewName();
    }
}
