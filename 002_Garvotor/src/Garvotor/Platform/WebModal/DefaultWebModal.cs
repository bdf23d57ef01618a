/*
 * Opens a URL by passing it straight to Unity's Application.OpenURL; Create returns a new instance
 * typed as IWebModal.
 */
using UnityEngine;

namespace Garvotor.Platform.WebModal
{
    public class DefaultWebModal : IWebModal
    {
        public void OpenWithURL(string url)
        {
            Application.OpenURL(url);
        }

        public static IWebModal Create()
        {
            return new DefaultWebModal();
        }
    }
}
