/*
 * Displays a single message phrase as a toast.
 */
namespace Garvotor.Sylania.Shared.Presentation.Toast
{
    public interface SylaniaToastView
    {
        void ShowPhrase(string message);
    }
}
