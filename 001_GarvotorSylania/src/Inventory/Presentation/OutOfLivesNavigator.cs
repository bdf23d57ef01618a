/*
 * Navigates to the TeamsPresenter screen and has it present an item request.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Social.Presentation;
using UniRx;

namespace Garvotor.Sylania.Inventory.Presentation
{
    public class OutOfLivesNavigator
    {
        private readonly Navigator navigator;

        protected OutOfLivesNavigator()
        {
        }

        public OutOfLivesNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void ShowItemRequestScreen()
        {
            // Subscribe with no handlers starts the navigation; its result is not observed, and
            // the subscription is not kept.
            navigator.Navigate<TeamsPresenter>(presenter => presenter.PresentItemRequest()).Subscribe();
        }
    }
}
