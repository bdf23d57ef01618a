/*
 * Shrinks full-screen UI panels into a safe area on one fixed screen size, 1125 by 2436 in either
 * orientation, by rewriting RectTransform anchors. IPhoneXUtils detects that size and supplies the
 * inset constants. SafeAreaFixer computes normalized anchors once in Awake and applies them in
 * Start. It changes only rects stretched over their whole parent, and only when the safe rect
 * differs from the screen.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery {
    
    public static class IPhoneXUtils {

        public const int Width = 1125, Height = 2436;
        public const int TopSafeAreaHeight = 120;
        public const int BottomSafeAreaHeight = 50;

        public const int SafeTop = TopSafeAreaHeight;
        /// <summary>
        /// 2436 - 120 - 50 = 2266 pixels of usable height, starting 120 pixels below the top.
        /// </summary>
        public const int SafeHeight = Height - TopSafeAreaHeight - BottomSafeAreaHeight;

        public static bool IsIphoneX() {
            // In landscape the sides are swapped, so the long side must be Screen.width.
            return (IsOrientationPortrait() && (Screen.width == Width && Screen.height == Height))
            || (IsOrientationLandscape() && (Screen.height == Width && Screen.width == Height));
        }

        public static bool IsOrientationLandscape() {
            return Screen.orientation == ScreenOrientation.Landscape || Screen.orientation == ScreenOrientation.Landscape ||
                Screen.orientation == ScreenOrientation.LandscapeRight;
        }

        public static bool IsOrientationPortrait() {
            return Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class SafeAreaFixer : MonoBehaviour {

        public bool ignoreSafeAreaBottom;
        public bool ignoreSafeAreaTop;
        RectTransform rectTransform;
        bool initialized = false;
        Rect screenRect;
        Rect safeScreenRect;
        Vector2 safeAreaAnchorMin;
        Vector2 safeAreaAnchorMax;

        public void Awake() {
            rectTransform = GetComponent<RectTransform>();
            Init();
        }

        public void Start() {
            // Anchors stay untouched on any other screen, and on rects that do not stretch from
            // (0,0) to (1,1).
            if (screenRect != safeScreenRect) {
                if (IsFillParent()) {
                    rectTransform.anchorMin = safeAreaAnchorMin;
                    rectTransform.anchorMax = safeAreaAnchorMax;
                }
            }
        }

        bool IsFillParent() {
            return rectTransform.anchorMin == Vector2.zero && rectTransform.anchorMax == Vector2.one;
        }

        void Init() {
            // Runs once, so the screen size and orientation at Awake decide the result.
            if (initialized)
                return;

            initialized = true;

            screenRect = new Rect(0, 0, Screen.width, Screen.height);
            safeScreenRect = screenRect;

            if (IPhoneXUtils.IsIphoneX()) {
                if(IPhoneXUtils.IsOrientationPortrait()) {
                    // This rect measures y downward from the top edge; in landscape the insets
                    // move to the x axis.
                    safeScreenRect = new Rect(0, IPhoneXUtils.SafeTop, Screen.width, IPhoneXUtils.SafeHeight);
                } else {
                    safeScreenRect = new Rect(IPhoneXUtils.SafeTop, 0, IPhoneXUtils.SafeHeight, Screen.height);
                }
            }

            Vector2 anchorMin = safeScreenRect.position;
            Vector2 anchorMax = safeScreenRect.position + safeScreenRect.size;

            anchorMin.x /= screenRect.width;
            anchorMin.y /= screenRect.height;
            anchorMax.x /= screenRect.width;
            anchorMax.y /= screenRect.height;

            // This is set before the flip, so anchorMax.y = 1 ends up as anchorMin.y = 0, reaching
            // the bottom edge. Likewise, ignoreSafeAreaTop's 0 ends up as anchorMax.y = 1.
            if (ignoreSafeAreaBottom) {
                anchorMax.y = 1;
            }

            if (ignoreSafeAreaTop) {
                anchorMin.y = 0;
            }

            // The swap followed by subtraction from 1 converts top-down y into Unity's bottom-up
            // anchors. In portrait, y values 120/2436≈0.049 and 2386/2436≈0.979 become
            // anchorMin.y≈0.021 and anchorMax.y≈0.951.
            var aux = anchorMin.y;
            anchorMin.y = anchorMax.y;
            anchorMax.y = aux;

            anchorMin.y = 1 - anchorMin.y;
            anchorMax.y = 1 - anchorMax.y;

            safeAreaAnchorMin = anchorMin;
            safeAreaAnchorMax = anchorMax;
        }
    }
}
