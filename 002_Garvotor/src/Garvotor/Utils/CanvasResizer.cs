/*
 * At Start, it sets the CanvasScaler to match width (0) when the screen is narrower than the
 * reference aspect, and height (1) otherwise. It also runs in edit mode. Awake replaces the
 * canvasScaler field with the component on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Utils
{
    [ExecuteInEditMode]
    public class CanvasResizer : MonoBehaviour
    {

        public CanvasScaler canvasScaler;
        float currentRatio;

        

        void Awake ()
        {
            canvasScaler = GetComponent<CanvasScaler>();
        }

        
        void Start()
        {
            currentRatio = GetAspectRatio();
            OnAspectRatioChange();
        }


        private float GetAspectRatio()
        {
            return (float)Screen.width / (float)Screen.height;
        }

        private void OnAspectRatioChange()
        {
            float refRatio = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;
            // Reference 1080x1920 gives 0.5625; a 720x1600 screen gives 0.45, which is smaller, so
            // the result is 0 and the canvas matches width.
            canvasScaler.matchWidthOrHeight = currentRatio < refRatio? 0 : 1;
        }
    }

}
