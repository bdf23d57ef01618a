/*
 * Gives the social module its first-time popup view provider, returning the
 * FirstTimePopupPresenter it was built with on each call; SocialModuleAdapter registers it through
 * WithFirstTimePopupProvider.
 */
using Garvotor.Platform.SocialModule.FirstTimePopupModule;
using SocialModule.Core.Domain.FTPopup;

namespace Garvotor.Sylania.Social.Presentation
{
    public class SylaniaFirstTimePopupProvider : FirstTimePopupProvider
    {
        private readonly FirstTimePopupPresenter popupPresenter;

        public SylaniaFirstTimePopupProvider(FirstTimePopupPresenter popupPresenter)
        {
            this.popupPresenter = popupPresenter;
        }

        public FirstTimePopupViewProvider Provide()
        {
            return popupPresenter;
        }
    }
}
