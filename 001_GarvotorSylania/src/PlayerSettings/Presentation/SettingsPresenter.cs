/*
 * Coordinates the settings modal. It builds the general and account page presenters when the modal
 * is first obtained, loads the current settings into them, and routes events between the pages and
 * the Facebook unlink widget. Closing the modal and logging out both begin by saving any dirty
 * pages. After a confirmed logout, all shared subscriptions are disposed, the modal is closed, and
 * the navigator returns to the landing screen. The page presenters, the widget presenter and the
 * pages list stay unset until GetView has run its initializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Core.Domain.Services;
using Garvotor.Sylania.PlayerSettings.Presentation.Navigation;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using SettingsModal = Garvotor.Sylania.PlayerSettings.UnityDelivery.Views.SettingsModal;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Presentation
{
    public class SettingsPresenter : Shared.Presentation.Hideable
    {
        private readonly LazyInit<SettingsModal> view;
        private readonly SettingsWidgetsFactory settingsWidgetsFactory;
        private readonly RetrieveSettings retrieveSettingsAction;
        private readonly LoaderView loader;
        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;
        private GeneralSettingsPresenter generalPagePresenter;
        private UserAccountSettingsPresenter accountPagePresenter;
        private readonly Disposer subscriptions;
        private readonly SettingsDialog settingsDialog;
        private readonly SettingsNavigator navigator;
        private readonly Func<IObservable<Unit>> logout;
        private readonly Func<bool> hasPassword;
        /// <summary>
        /// Holds the pages that are saved together and whose flags are cleared together. It is
        /// filled in GetView.
        /// </summary>
        private List<SettingsPagePresenter> pages;
        private FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter;
        private PlayerDetails playerDetails;

        protected SettingsPresenter()
        {
        }

        public SettingsPresenter(LazyInit<SettingsModal> view, SettingsWidgetsFactory settingsWidgetsFactory,
            RetrieveSettings retrieveSettingsAction, Logout logout, PlayerDetails playerDetails,
            SettingsNavigator navigator,
            SettingsDialog settingsDialog, LoaderView loader, Metrics metrics)
        {
            this.view = view;
            this.settingsWidgetsFactory = settingsWidgetsFactory;
            this.retrieveSettingsAction = retrieveSettingsAction;
            this.navigator = navigator;
            this.logout = () => Loader.Presentation.Loader.ShowLoading(logout.Execute(), loader);
            this.settingsDialog = settingsDialog;
            this.loader = loader;
            this.playerDetails = playerDetails;
            this.metrics = metrics;
            subscriptions = Disposer.Create();
        }

        /// <summary>
        /// Every path to the modal goes through here, so the wiring callback runs before any page
        /// presenter is used. The account page receives the same Disposer and Facebook widget
        /// presenter that this class holds.
        /// </summary>
        private SettingsModal GetView()
        {
            return view.Get(modal =>
            {
                generalPagePresenter =
                    settingsWidgetsFactory.CreateGeneralPagePresenter(modal.GetGeneralPage(), subscriptions,
                        metrics);
                generalPagePresenter.OnAccountButtonClick += GoToAccountPage;
                generalPagePresenter.OnFacebookLinkEvent += OnFacebookLinkSuccess;
                facebookConnectedWidgetPresenter =
                    settingsWidgetsFactory.CreateUnlinkFacebookAccountWidget(modal.GetFacebookUnlinkAccountWidget());
                facebookConnectedWidgetPresenter.OnUnlinkSuccess += OnFacebookUnlinkSuccess;
                facebookConnectedWidgetPresenter.OnToggleValueChanged += OnFacebookToggleValueChanged;
                accountPagePresenter = settingsWidgetsFactory.CreateAccountPagePresenter(modal.GetAccountPage(),
                    facebookConnectedWidgetPresenter, subscriptions);
                accountPagePresenter.OnCountrySelectionRequest += GoToCountrySelection;
                // After a country is chosen, the modal steps back from the country selection
                // screen.
                accountPagePresenter.OnCountrySelected += modal.GoBack;
                pages = new List<SettingsPagePresenter>
                {
                    generalPagePresenter,
                    accountPagePresenter
                };

                modal.OnCloseEvent += Hide;
                modal.OnLogoutEvent += OnLogoutAttempt;
                modal.OnBackEvent += modal.GoBack;
            });
        }

        public virtual void Present()
        {
            // GetView must run first, because it creates the presenters and the pages list that
            // the following lines use.
            GetView().Open();
            pages.ForEach(page => page.Present());
            // The retrieved settings are pushed into the general page and the Facebook widget. On
            // completion every page's flag is cleared, so the loaded values are not saved back.
            // The subscription is kept so that Close can dispose it.
            var settingsSubscription = Loader.Presentation.Loader.ShowLoading(retrieveSettingsAction.Execute(), loader)
                .Do(generalPagePresenter.SetCurrentSettings)
                .Do(facebookConnectedWidgetPresenter.SetCurrentSettings)
                .DoOnCompleted(ClearChanges)
                .Subscribe();
            subscriptions.Add(settingsSubscription);
        }

        private void ClearChanges()
        {
            pages.ForEach(page => page.ClearChanges());
        }

        private void GoToAccountPage()
        {
            GetView().GoToAccountPage();
        }

        private void GoToCountrySelection()
        {
            GetView().GoToCountrySelection();
        }

        private void OnFacebookLinkSuccess()
        {
            accountPagePresenter.PresentFacebookSettings();
        }

        /// <summary>
        /// After an unlink, the account page is updated and the general page is re-presented so
        /// that its link widget and profile reflect the change.
        /// </summary>
        private void OnFacebookUnlinkSuccess()
        {
            accountPagePresenter.UnlinkFromFacebook();
            generalPagePresenter.Present();
        }

        /// <summary>
        /// A Facebook toggle change belongs to the general page's saved settings, so that page is
        /// marked dirty for the next save.
        /// </summary>
        private void OnFacebookToggleValueChanged()
        {
            generalPagePresenter.SetAsDirty();
        }

        /// <summary>
        /// Pending changes are saved before the logout decision. Logout runs only when the combined
        /// save completes, so a failing save stops the logout flow.
        /// </summary>
        public void OnLogoutAttempt()
        {
            var savingSubscription = SaveChanges()
                .DoOnCompleted(Logout)
                .Subscribe();
            subscriptions.Add(savingSubscription);
        }

        /// <summary>
        /// Players who have neither a password nor a social login are asked to set a password, and
        /// confirming takes them to the account page. Everyone else gets a logout confirmation.
        /// Cancelling either dialog does nothing.
        /// </summary>
        private void Logout()
        {
            if (CanLogout())
            {
                settingsDialog.ShowLogoutConfirmation(ContinueWithLogout, () => { });                
            }
            else
            {
                settingsDialog.ShowSetPassword(GoToAccountPage, () => { });
            }
        }

        private bool CanLogout()
        {
            return playerDetails.HasPassword() || playerDetails.IsSocial();
        }

        /// <summary>
        /// The landing screen is shown only after the logout observable completes, which it does
        /// while the loader is showing.
        /// </summary>
        private void ContinueWithLogout()
        {
            logout()
                .DoOnCompleted(PresentLanding)
                .Subscribe();
        }

        private void PresentLanding()
        {
            Close();
            navigator.OnLogout();
        }

        /// <summary>
        /// Disposing the shared subscriptions also ends those handed to the page presenters through
        /// the same Disposer.
        /// </summary>
        private void Close()
        {
            subscriptions.Dispose();
            GetView().Close().Subscribe();
        }

        /// <summary>
        /// If the modal was never created there is nothing to save or close, and checking first
        /// avoids building it just to hide it.
        /// </summary>
        public virtual void Hide()
        {
            if (view.IsInstantiated())
            {
                SaveChanges()
                    .DoOnCompleted(Close)
                    .Subscribe();
            }
        }

        /// <summary>
        /// Each page's SaveIfNecessary is zipped into a single observable of the per-page results.
        /// Callers chain Close or Logout onto its completion.
        /// </summary>
        private IObservable<IList<Unit>> SaveChanges()
        {
            return pages
                .Select(pages => pages.SaveIfNecessary())
                .Zip();
        }

        public Type GetViewType()
        {
            return typeof(SettingsModal);
        }
    }
}
