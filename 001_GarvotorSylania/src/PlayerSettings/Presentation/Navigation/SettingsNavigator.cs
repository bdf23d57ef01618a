/*
 * Sends the app back to the landing screen after logout by navigating to LandingPresenter and
 * presenting it.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Presentation.Navigation
{
    public class SettingsNavigator
    {
        private readonly Navigator navigator;

        protected SettingsNavigator()
        {
        }

        public SettingsNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }

        /// <summary>
        /// Subscribe is needed because the navigation observable does nothing until it is
        /// subscribed.
        /// </summary>
        public virtual void OnLogout()
        {
            navigator.Navigate<LandingPresenter>(presenter => { presenter.Present(); }).Subscribe();
        }
    }
}
