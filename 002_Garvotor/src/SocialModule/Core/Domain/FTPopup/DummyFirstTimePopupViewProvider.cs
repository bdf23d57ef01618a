/*
 * Hands out a new do-nothing first-time popup view on every GetView call.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;

namespace SocialModule.Core.Domain.FTPopup
{
    public class DummyFirstTimePopupViewProvider : FirstTimePopupViewProvider
    {
        public FirstTimePopupView GetView()
        {
            return new DummyFirstTimePopupView();
        }
    }
}
