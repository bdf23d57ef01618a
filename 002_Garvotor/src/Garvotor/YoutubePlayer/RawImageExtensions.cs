using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.YoutubePlayer
{
    public static class RawImageExtensions
    {
        /// <summary>
        /// Fits the image inside its parent keeping the texture's aspect. Padding is a fraction
        /// trimmed off, so 0.1 fills 90%. Requires a texture with non-zero height.
        /// </summary>
        public static Vector2 SizeToParent
            (this RawImage image, float padding = 0) {

            // Search starts at the parent itself, so this is the nearest RectTransform ancestor.
            var parent = image.transform.parent.GetComponentInParent<RectTransform>();
            var imageTransform = image.GetComponent<RectTransform>();
            
            if (!parent) { return imageTransform.sizeDelta; } //if we don't have a parent, just return our current width;
            
            padding = 1 - padding;
            float w = 0, h = 0;
            var ratio = (float)image.texture.width / (float)image.texture.height;
            var bounds = new Rect(0, 0, parent.rect.width, parent.rect.height);
            
            // Catches 90 and 270 degrees, where width and height swap on screen.
            if (Mathf.RoundToInt(imageTransform.eulerAngles.z) % 180 == 90) {
                //Invert the bounds if the image is rotated
                bounds.size = new Vector2(bounds.height, bounds.width);
            }
            //Size by height first
            h = bounds.height * padding;
            w = h * ratio;
            
            // Example: parent 1000x2000 with a 1920x1080 texture (ratio 1.78). By height, h=2000
            // gives w=3556. That is too wide, so w=1000 and h=562.5.
            if (w > bounds.width * padding) { //If it doesn't fit, fallback to width;
                w = bounds.width * padding;
                h = w / ratio;
            }
            imageTransform.sizeDelta = new Vector2(w, h);

            return imageTransform.sizeDelta;
        }
    }
}
