/*
 * Leaves the reward roulette by navigating to the home presenter and presenting it. Closing always
 * goes home.
 */
using System;
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.RewardRoulette.Presentation
{
    public class RewardRouletteNavigator
    {
        private readonly Navigator navigator;

        protected RewardRouletteNavigator() {}
        
        public RewardRouletteNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void OnClose()
        {
            GoToHome();
        }

        private void GoToHome()
        {
            // The navigation is subscribed to with no handlers, so nothing follows it once home is
            // presented.
            navigator.Navigate<HomePresenter>(presenter => { presenter.Present(); })
                .Subscribe();
        }
    }
}
