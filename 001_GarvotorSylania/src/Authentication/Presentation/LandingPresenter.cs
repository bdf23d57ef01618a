/*
 * Controls the landing screen, which offers social login or email sign-in. Present shows the terms
 * modal, then shows the lazily built view in the app language, and records a metric. A social
 * login runs the stored LoginWithFacebook.Execute delegate under the loader and moves to home only
 * on Success; choosing email moves to the authentication screen. All screen changes go through
 * LandingNavigator, and Hide touches the view only if it has been built.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.TermsAndConditions.Presentation;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class LandingPresenter : Hideable
    {
        private readonly TermsAndConditionsModalPresenter termsAndConditionsModalPresenter;
        /// <summary>
        /// The view is created on the first GetView call, and the callback passed there wires its
        /// events.
        /// </summary>
        private readonly LazyInit<LandingView> view;
        private readonly LoaderView loader;
        private readonly Metrics metrics;
        private readonly Func<IObservable<LoginWithFacebookResult>> loginWithFacebook;
        private readonly LandingNavigator landingNavigator;
        private readonly ApplicationLanguage applicationLanguage;
        
        protected LandingPresenter()
        {
        }
        
        public LandingPresenter(TermsAndConditionsModalPresenter termsAndConditionsModalPresenter, LoginWithFacebook loginWithFacebookAction, LazyInit<LandingView> view,
            LoaderView loader, Metrics metrics, LandingNavigator landingNavigator, ApplicationLanguage applicationLanguage)
        {
            this.termsAndConditionsModalPresenter = termsAndConditionsModalPresenter;
            this.view = view;
            this.loader = loader;
            this.metrics = metrics;
            this.landingNavigator = landingNavigator;
            this.applicationLanguage = applicationLanguage;
            // Keeps the action's method as a delegate, so each call to loginWithFacebook starts a
            // new Execute.
            loginWithFacebook = loginWithFacebookAction.Execute;
        }

        private LandingView GetView()
        {
            // Handlers are attached inside the LazyInit setup callback rather than in the
            // constructor, so nothing is wired until the view is first requested.
            return view.Get(landingView =>
            {
                landingView.OnLogInWithEmailRequested += PresentAuthentication;
                landingView.OnLogInWithFacebook += LogInWithFacebook;
            });
        }

        public void LogInWithFacebook()
        {
            // Records the landing choice: true marks the social path here, and false in
            // PresentAuthentication marks the email path.
            metrics.LandingLogIn(true);
            loginWithFacebook().ShowLoading(loader).Subscribe(
                loginWithFacebookResult => 
                {
                    // Any result other than Success leaves the user on the landing screen, with no
                    // message from this presenter.
                    if (loginWithFacebookResult.Result == LoginWithFacebook.Result.Success)
                    {
                        PresentHome();
                    }
                }
            );
        }

        public virtual void Present()
        {
            termsAndConditionsModalPresenter.Present();
            GetView().Show(applicationLanguage.Get());
            metrics.ShowLanding();
        }

        private void PresentHome()
        {
            landingNavigator.GoToHome();
        }
        
        private void PresentAuthentication()
        {
            landingNavigator.GoToAuthentication();
            metrics.LandingLogIn(false);
        }

        public void Hide()
        {
            // Checks IsInstantiated first, so hiding never forces the view to be built.
            if (view.IsInstantiated()) GetView().Hide();
        }

        public Type GetViewType()
        {
            return typeof(LandingView);
        }
    }
}
