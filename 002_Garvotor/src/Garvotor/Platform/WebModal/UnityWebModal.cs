/*
 * Opens a URL through the factory's modal after spawning a response handler, which runs the
 * optional callback once the app loses focus and then regains it.
 */
using System;

namespace Garvotor.Platform.WebModal
{
    public class UnityWebModal : IWebModal
    {
        public void OpenWithURL(string url)
        {
            OpenWithURL(url, null);
        }

        public void OpenWithURL(string url, Action onReturnCallback)
        {
            UnityWebModalResponseHandlerFactory.CreateHandler().Initialize(onReturnCallback);
            UnityWebModalFactory.CreateModal().OpenWithURL(url);
        }
    }
}
