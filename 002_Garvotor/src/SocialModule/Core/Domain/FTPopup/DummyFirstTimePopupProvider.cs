/*
 * Supplies a first-time popup view provider whose views do nothing, creating a new one per call.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;

namespace SocialModule.Core.Domain.FTPopup
{
    public class DummyFirstTimePopupProvider : FirstTimePopupProvider
    {
        public FirstTimePopupViewProvider Provide()
        {
            return new DummyFirstTimePopupViewProvider();
        }
    }
}
