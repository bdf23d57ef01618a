/*
 * Wraps a texture that can be set on an image view and later freed.
 */
using UnityEngine;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    public interface IProgressTexture
    {
        void SetImage(IProgressImageView image);
        void FreeImage();
        Texture Texture { get; }
    }
}
