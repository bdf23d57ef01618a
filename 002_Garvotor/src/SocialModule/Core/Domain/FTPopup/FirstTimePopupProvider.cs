/*
 * Declares one factory method that returns a first-time popup view provider.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;
namespace SocialModule.Core.Domain.FTPopup
{
    public interface FirstTimePopupProvider
    {
        FirstTimePopupViewProvider Provide();
    }
}
