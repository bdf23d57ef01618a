/*
 * Async match widget that can be shown, hidden, and bound to a user id string.
 */
namespace AyncMatchs.Presentation
{
    public interface AsyncMatchWidgetView
    {
        void Hide();

        void Show();

        void Bind(string userId);
    }
}
