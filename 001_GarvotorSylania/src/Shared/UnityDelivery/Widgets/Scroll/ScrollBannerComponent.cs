/*
 * Stretches and fades a header banner when a recycler scroll list is pulled past its top. A scroll
 * comes from the inspector or from SetScroll. Configure then caches the banner height, the inner
 * image offsets and the optional scrollbar height, and it subscribes OnScrollValueChange. Each
 * scroll event derives new sizes from those cached values and the content's vertical anchored
 * position, and ResetBanner restores them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Scroll
{
    public class ScrollBannerComponent : MonoBehaviour
    {
        /// <summary>
        /// Content y position below which the banner reacts; it is also the divisor for the fade
        /// alpha.
        /// </summary>
        public float scrollPositionLimit;
        public RectTransform banner;
        public RectTransform innerImageRect;
        public Image innerImageToFade;
        public RecyclerScrollRectSylania RecyclerScroll;
        public RectTransform scrollBar;
        private float bannerCachedSizeY;
        private float scrollBarChachedSizeY;
        /// <summary>
        /// These multiply the whole offset, the cached part included, so a value of 1 gives pure
        /// stretching.
        /// </summary>
        public float verticalStrechStrenght = 1f;
        public float horizontalStrechStrenght = 1f;
        private Vector2 innerImageRectMinOffset;
        private Vector2 innerImageRectMaxOffset;

        /// <summary>
        /// Throws when no scroll is set, and banner and innerImageRect must also be assigned. Each
        /// call adds another listener and caches the sizes as they are at that moment.
        /// </summary>
        public void Configure()
        {
            if (RecyclerScroll == null)
            {
                throw new UnityException("No scroll added on the inspector. Add a ScrollRect object to " + gameObject.name);
            }

            RecyclerScroll.onValueChanged.AddListener(OnScrollValueChange);
            bannerCachedSizeY = banner.sizeDelta.y;

            innerImageRectMaxOffset = innerImageRect.offsetMax;
            innerImageRectMinOffset = innerImageRect.offsetMin;

            // With no scrollbar the cached height is 0, and the scroll handler skips the
            // scrollbar.
            scrollBarChachedSizeY = scrollBar != null ? scrollBar.sizeDelta.y : 0f;
        }

        public void ResetBanner()
        {
            banner.sizeDelta = new Vector2(banner.sizeDelta.x, bannerCachedSizeY);
            innerImageRect.offsetMax = innerImageRectMaxOffset;
            innerImageRect.offsetMin = innerImageRectMinOffset;
            FadeImage(0f);
        }

        /// <summary>
        /// Keeps the previous scrollBar when the new scroll has no vertical scrollbar; Configure is
        /// still needed to subscribe.
        /// </summary>
        public void SetScroll(RecyclerScrollRectSylania recyclerScroll)
        {
            RecyclerScroll = recyclerScroll;
            if (recyclerScroll.verticalScrollbar != null)
            {
                scrollBar = recyclerScroll.verticalScrollbar.GetComponent<RectTransform>();
            }
        }

        private void OnScrollValueChange(Vector2 vec)
        {
            if (RecyclerScroll.content.anchoredPosition.y < 0 || RecyclerScroll.content.anchoredPosition.y < scrollPositionLimit)
            {
                var anchoredPosition = RecyclerScroll.content.anchoredPosition;
                // Pulling down gives a negative y, so the banner grows: a cached height of 300
                // with y at -40 gives 340.
                banner.sizeDelta = new Vector2(banner.sizeDelta.x, bannerCachedSizeY - anchoredPosition.y);
                if (scrollBar != null)
                {
                    scrollBar.offsetMax = new Vector2(scrollBar.anchoredPosition.x, scrollBarChachedSizeY + anchoredPosition.y);
                }
                // The image grows by -y on each side: offsets (0,0) and (0,0) with y at -20 and
                // strengths of 1 give offsetMax (20,20) and offsetMin (-20,-20).
                innerImageRect.offsetMax = new Vector2((innerImageRectMaxOffset.x - anchoredPosition.y) * horizontalStrechStrenght,
                    (innerImageRectMaxOffset.y - anchoredPosition.y) * verticalStrechStrenght);
                innerImageRect.offsetMin = new Vector2((innerImageRectMinOffset.x + anchoredPosition.y) * horizontalStrechStrenght,
                    (innerImageRectMinOffset.y + anchoredPosition.y) * verticalStrechStrenght);
                // Alpha is y divided by the limit, so y 100 with a limit of 200 gives 0.5; at or
                // past the limit the image is fully opaque.
                float percent = anchoredPosition.y / scrollPositionLimit;
                FadeImage(percent);
            }
            else
            {
                FadeImage(1);
            }
        }

        private void FadeImage(float percent)
        {
            // Only alpha changes; the current RGB values are kept.
            innerImageToFade.color = new Color(innerImageToFade.color.r, innerImageToFade.color.g, innerImageToFade.color.b, percent);
        }
    }
}
