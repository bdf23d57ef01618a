/*
 * Declares a loading spinner contract with only a show and a hide call.
 */
namespace Recyclers.Domain.Services
{
    public interface SpinnerService
    {
        void Show();
        void Hide();
    }
}
