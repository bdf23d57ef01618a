/*
 * Supplies a FirstTimePopupView instance to callers through a single getter.
 */
namespace Garvotor.Platform.SocialModule.FirstTimePopupModule
{
    public interface FirstTimePopupViewProvider
    {
        FirstTimePopupView GetView();
    }
}
