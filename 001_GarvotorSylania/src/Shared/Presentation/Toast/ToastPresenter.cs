using UniRx;

namespace Garvotor.Sylania.Shared.Presentation.Toast
{
    /// <summary>
    /// Shows short messages (toasts) over the current screen.
    /// </summary>
    public class ToastPresenter
    {
        private readonly SylaniaMessage message;

        public ToastPresenter(SylaniaMessage message)
        {
            this.message = message;
        }

        public void Present(string text)
        {
            message.Show(text).Subscribe();
        }
    }
}
