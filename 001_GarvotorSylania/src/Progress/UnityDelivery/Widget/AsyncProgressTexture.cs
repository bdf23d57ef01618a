using UnityEngine;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    /// <summary>
    /// A texture that arrives later (read from the cache or downloaded). A view bound before it
    /// arrives gets it, and is shown, when SetTexture is called.
    /// </summary>
    public class AsyncProgressTexture : IProgressTexture
    {
        private IProgressImageView image;

        public Texture Texture { get; private set; }

        public void SetTexture(Texture texture)
        {
            Texture = texture;
            if (image != null)
            {
                ShowOn(image);
            }
        }

        public void SetImage(IProgressImageView image)
        {
            this.image = image;
            if (Texture != null)
            {
                ShowOn(image);
            }
        }

        public void FreeImage()
        {
            image = null;
        }

        private void ShowOn(IProgressImageView view)
        {
            view.SetTexture(Texture);
            view.Show();
        }
    }
}
