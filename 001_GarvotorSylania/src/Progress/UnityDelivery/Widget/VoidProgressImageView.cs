/*
 * Wraps a RawImage as a progress image view. SetTexture assigns the texture directly, and Show and
 * Hide toggle the active state of the image's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    public class VoidProgressImageView : IProgressImageView
    {
        private readonly RawImage image;

        public VoidProgressImageView(RawImage image)
        {
            this.image = image;
        }

        public void SetTexture(Texture texture)
        {
            image.texture = texture;
        }

        public void Show()
        {
            image.gameObject.SetActive(true);
        }

        public void Hide()
        {
            image.gameObject.SetActive(false);
        }
    }
}
