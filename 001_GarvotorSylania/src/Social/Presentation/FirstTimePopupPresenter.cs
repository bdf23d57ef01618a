/*
 * Supplies the social module's first-time popup view. SylaniaFirstTimePopupProvider hands this
 * presenter over, and GetView returns the teams benefit popup view from its lazy holder.
 */
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Social.UnityDelivery.Views;
using Garvotor.Platform.SocialModule.FirstTimePopupModule;

namespace Garvotor.Sylania.Social.Presentation
{
    public class FirstTimePopupPresenter : FirstTimePopupViewProvider
    {
        private readonly LazyInit<UnityTeamsBenefitPopupView> view;

        public FirstTimePopupPresenter(LazyInit<UnityTeamsBenefitPopupView> view)
        {
            this.view = view;
        }

        public FirstTimePopupView GetView()
        {
            return view.Get();
        }
    }
}
