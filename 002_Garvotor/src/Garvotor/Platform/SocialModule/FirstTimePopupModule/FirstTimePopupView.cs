/*
 * Contract for a popup view whose only operation is to display itself.
 */
namespace Garvotor.Platform.SocialModule.FirstTimePopupModule
{
    public interface FirstTimePopupView
    {
        void Show();
    }
}
