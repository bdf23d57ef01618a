/*
 * Holds one texture and, on SetImage, pushes it into the given image view and shows that view.
 * FreeImage only drops the reference to the view and does not hide it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    public class ProgressTexture : IProgressTexture
    {
        private IProgressImageView _image;

        public ProgressTexture(Texture texture)
        {
            Texture = texture;
        }

        public Texture Texture { get; private set; }

        public void SetImage(IProgressImageView image)
        {
            _image = image;
            _image.SetTexture(Texture);
            _image.Show();
        }
        
        public void FreeImage()
        {
            _image = null;
        }
    }
}
