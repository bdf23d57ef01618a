/*
 * View for the editor banner. It pins a serialized RectTransform to the top or bottom screen edge
 * across the full width. It shows, hides or destroys its GameObject.
 */
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Garvotor.Ads.UnityEditorAds.Views
{
    public class UnityEditorBannerView : UnityEditorAdView
    {
        [SerializeField] private RectTransform banner;

        public void SetPosition(Position position)
        {
            if (position == Position.Top)
            {
                // Anchors (0,1) to (1,1) stretch the banner along the top edge. A pivot of (0.5,1)
                // with a zero anchoredPosition puts its top edge flush with the screen top.
                ConfigBannerRectTransform(new Vector2(0, 1), new Vector2(1, 1), new Vector2(0.5f, 1));
            }
            else
            {
                // Mirrors the top case on the bottom edge, with pivot (0.5,0).
                ConfigBannerRectTransform(new Vector2(0, 0), new Vector2(1, 0), new Vector2(0.5f, 0));
            }
        }

        private void ConfigBannerRectTransform(Vector2 anchorMin, Vector2 anchorMax, Vector2 pivot)
        {
            banner.anchorMin = anchorMin;
            banner.anchorMax = anchorMax;
            banner.pivot = pivot;
            // Clears any earlier offset so the banner sits exactly on the chosen edge.
            banner.anchoredPosition = Vector2.zero;
        }
        
        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Destroy()
        {
            Object.Destroy(gameObject);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public enum Position
        {
            Top, Bottom
        }
    }
}
