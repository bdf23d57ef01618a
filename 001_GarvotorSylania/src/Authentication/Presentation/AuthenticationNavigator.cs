/*
 * Moves to the home or landing screen through Navigator and calls Present on the presenter that
 * Navigator supplies. Each method subscribes to the navigation itself and keeps no subscription,
 * so callers get nothing to wait on or cancel.
 */
using Garvotor.Sylania.Home.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class AuthenticationNavigator
    {
        private readonly Navigator navigator;

        protected AuthenticationNavigator()
        {
        }

        public AuthenticationNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        public virtual void GoToHome()
        {
            navigator.Navigate<HomePresenter>(
                    presenter => { presenter.Present(); })
                .Subscribe();
        }
        
        public virtual void GoToLanding()
        {
            navigator
                .Navigate<LandingPresenter>(
                    presenter => { presenter.Present(); })
                .Subscribe();
        }
    }
}
