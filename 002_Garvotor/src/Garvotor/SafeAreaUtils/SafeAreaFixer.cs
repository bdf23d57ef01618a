/*
 * Fits a full-stretch RectTransform to the device safe area by turning Screen.safeArea into
 * normalized anchors. Awake reads the RectTransform, the screen size and the safe area, then
 * computes both anchors. Start writes them only if the element still spans its whole parent and
 * the safe area differs from the full screen. Each inspector flag pushes its edge back to the
 * screen border. Screen values are read once, so later changes are not picked up.
 */
using UnityEngine;

namespace Garvotor.SafeAreaUtils
{
    [RequireComponent (typeof (RectTransform))]
    public class SafeAreaFixer : MonoBehaviour
    {
        [SerializeField]
        private bool ignoreSafeAreaBottom;
        
        [SerializeField]
        private bool ignoreSafeAreaTop;

        /// <summary>
        /// Snapshots taken in Awake. screenRect starts at the origin, so it equals safeAreaRect
        /// exactly when the device reports no insets.
        /// </summary>
        private RectTransform rectTransform;
        private Rect screenRect;
        private Rect safeAreaRect;

        /// <summary>
        /// Normalized anchors, computed in Awake before Start applies them.
        /// </summary>
        private Vector2 safeAreaAnchorMin;
        private Vector2 safeAreaAnchorMax;

        private const float FullScreenBottomAnchorY = 0f;
        private const float FullScreenTopAnchorY = 1f;
        
        public void Awake () {
            PreloadNeededGameObjects();
            Init();
        }

        public void Start () {
            AdjustRectTransformAnchors();
        }

        private void PreloadNeededGameObjects() {
            LoadRectTransform();
            LoadScreenRect();
            LoadSafeAreaRect();
        }

        private void Init() {
            safeAreaAnchorMin = GetSafeAnchorMin();
            safeAreaAnchorMax = GetSafeAnchorMax();
        }

        private Vector2 GetSafeAnchorMax() {
            var safeAreaAnchorMax = GenerateAnchor(safeAreaRect.position + safeAreaRect.size);

            if (ignoreSafeAreaTop) {
                safeAreaAnchorMax.y = FullScreenTopAnchorY;
            }

            return safeAreaAnchorMax;
        }

        private Vector2 GetSafeAnchorMin() {
            var safeAreaAnchorMin = GenerateAnchor (safeAreaRect.position);

            if (ignoreSafeAreaBottom) {
                safeAreaAnchorMin.y = FullScreenBottomAnchorY;
            }

            return safeAreaAnchorMin;
        }

        /// <summary>
        /// Divides pixel coordinates by the screen size to get 0–1 anchors. On a 1000x2000 screen
        /// with a safe area at y=80 and height 1840, min y is 80/2000 = 0.04 and max y is 1920/2000
        /// = 0.96.
        /// </summary>
        private Vector2 GenerateAnchor (Vector2 position) {
            var anchor = position;
            anchor.x /= screenRect.width;
            anchor.y /= screenRect.height;
            return anchor;
        }

        private void AdjustRectTransformAnchors () {
            // Rects with custom anchors are left alone; only exact (0,0)-(1,1) anchors count as
            // stretched.
            if (ScreenIsAlreadySafe() || RectTransformIsNotStretchedToFill()) {
                return;
            }

            rectTransform.anchorMin = safeAreaAnchorMin;
            rectTransform.anchorMax = safeAreaAnchorMax;
        }
        
        private bool ScreenIsAlreadySafe() {
            return screenRect == safeAreaRect;
        }

        private bool RectTransformIsNotStretchedToFill() {
            return !(RectTransformAnchorMinIsZero() && RectTransformAnchorMaxIsOne());
        }

        private bool RectTransformAnchorMaxIsOne() {
            return rectTransform.anchorMax == Vector2.one;
        }

        private bool RectTransformAnchorMinIsZero() {
            return rectTransform.anchorMin == Vector2.zero;
        }

        private void LoadRectTransform() {
            rectTransform = GetComponent<RectTransform>();
        }

        private void LoadSafeAreaRect() {
            safeAreaRect = Screen.safeArea;
        }

        private void LoadScreenRect() {
            screenRect = new Rect(0, 0, Screen.width, Screen.height);
        }
    }
}
