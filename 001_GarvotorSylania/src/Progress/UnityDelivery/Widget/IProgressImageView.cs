/*
 * Image target that accepts a Unity texture and can show or hide itself.
 */
using UnityEngine;

namespace Garvotor.Sylania.Progress.UnityDelivery.Widget
{
    public interface IProgressImageView
    {
        void SetTexture(Texture texture);
        void Show();
        void Hide();
    }
}
