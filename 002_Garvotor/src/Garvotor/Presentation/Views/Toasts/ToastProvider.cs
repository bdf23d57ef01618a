using System;

namespace Garvotor.Presentation.Views.Toasts
{
    /// <summary>
    /// The one toast the modules show their messages in; the game gives it its parent.
    /// </summary>
    public class ToastProvider
    {
        private const string StyleId = "default";
        private static readonly TimeSpan Duration = TimeSpan.FromSeconds(2);
        private static readonly ToastProvider instance = new ToastProvider();

        public IToast Toast { get; private set; }

        private ToastProvider()
        {
            Toast = CustomToast.Create(StyleId, Duration);
        }

        public static ToastProvider GetInstance()
        {
            return instance;
        }
    }
}
