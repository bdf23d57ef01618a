/*
 * A first-time popup view whose Show does nothing.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;

namespace SocialModule.Core.Domain.FTPopup
{
    public class DummyFirstTimePopupView : FirstTimePopupView
    {
        public void Show()
        {
        }
    }
}
