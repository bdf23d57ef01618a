/*
 * Drives a settings modal made of a general page, an account page and a Facebook unlink widget,
 * all built by the factory and wired to each other and to modal navigation the first time the view
 * is fetched. Present opens the modal, presents each page, loads the stored settings behind a
 * loader, feeds them to the general page and the Facebook widget, then resets every page's change
 * tracking. Closing and logging out both save pending page changes first and only act once that
 * combined save completes. Logout asks for confirmation when the player has a password or a social
 * login, and otherwise offers to set a password on the account page. Subscriptions go into one
 * Disposer that is also handed to the page presenters and is disposed when the modal closes.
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
using Garvotor.Sylania.PlayerSettings.Core.Domain.Services;
using Garvotor.Sylania.PlayerSettings.Presentation;
using Garvotor.Sylania.PlayerSettings.Presentation.Navigation;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using UniRx;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Inventory.Presentation
{
    public class SettingsPresenter : Hideable
    {
        /// <summary>
        /// Created on demand; the setup callback in GetView fills the page presenter fields and the
        /// pages list the first time it runs.
        /// </summary>
        private readonly LazyInit<SettingsModal> view;
        private readonly SettingsWidgetsFactory settingsWidgetsFactory;
        private readonly RetrieveSettings retrieveSettingsAction;
        private readonly LoaderView loader;
        private readonly FeatureChecker featureChecker;
        private readonly Metrics metrics;
        private readonly Disposer subscriptions;
        private readonly SettingsDialog settingsDialog;
        private readonly SettingsNavigator navigator;
        private readonly Func<IObservable<Unit>> logout;
        private readonly Func<bool> hasPassword;
        private GeneralSettingsPresenter generalPagePresenter;
        private UserAccountSettingsPresenter accountPagePresenter;
        private List<SettingsPagePresenter> pages;
        private FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter;
        private PlayerDetails playerDetails;

        protected SettingsPresenter()
        {
        }
        
        public SettingsPresenter(
            LazyInit<SettingsModal> view,
            SettingsWidgetsFactory settingsWidgetsFactory,
            RetrieveSettings retrieveSettingsAction,
            Logout logout,
            PlayerDetails playerDetails,
            SettingsNavigator navigator,
            SettingsDialog settingsDialog,
            LoaderView loader)
        {
            this.view = view;
            this.settingsWidgetsFactory = settingsWidgetsFactory;
            this.retrieveSettingsAction = retrieveSettingsAction;
            this.navigator = navigator;
            // Wraps the Logout action so each call starts a new logout with the loader shown while
            // it runs.
            this.logout = () => logout.Execute().ShowLoading(loader);
            this.settingsDialog = settingsDialog;
            this.loader = loader;
            this.playerDetails = playerDetails;
            // This one Disposer is passed to the page presenters in GetView, so disposing it in
            // Close also ends their subscriptions.
            this.subscriptions = Disposer.Create();
        }

        private SettingsModal GetView()
        {
            // The page presenters and pages are assigned only inside this callback, so any method
            // that uses them relies on GetView having already run.
            return view.Get(modal =>
            {
                generalPagePresenter = settingsWidgetsFactory.CreateGeneralPagePresenter(
                    modal.GetGeneralPage(),
                    subscriptions);

                generalPagePresenter.OnAccountButtonClick += GoToAccountPage;
                generalPagePresenter.OnFacebookLinkEvent += OnFacebookLinkSuccess;

                // Built before the account page because CreateAccountPagePresenter takes this
                // widget presenter as an argument.
                facebookConnectedWidgetPresenter = settingsWidgetsFactory.CreateUnlinkFacebookAccountWidget(
                    modal.GetFacebookUnlinkAccountWidget());

                facebookConnectedWidgetPresenter.OnUnlinkSuccess += OnFacebookUnlinkSuccess;
                facebookConnectedWidgetPresenter.OnToggleValueChanged += OnFacebookToggleValueChanged;

                accountPagePresenter = settingsWidgetsFactory.CreateAccountPagePresenter(
                    modal.GetAccountPage(),
                    facebookConnectedWidgetPresenter,
                    subscriptions);

                accountPagePresenter.OnCountrySelectionRequest += GoToCountrySelection;
                // After a country is picked the modal steps back to the page it came from.
                accountPagePresenter.OnCountrySelected += modal.GoBack;

                // List order sets the order of Present, ClearChanges and SaveIfNecessary calls,
                // and the order of results in the zipped save.
                pages = new List<SettingsPagePresenter>
                {
                    generalPagePresenter,
                    accountPagePresenter
                };

                // Closing goes through Hide so pending page changes are saved before the modal
                // closes.
                modal.OnCloseEvent += Hide;
                modal.OnLogoutEvent += OnLogoutAttempt;
                modal.OnBackEvent += modal.GoBack;
            });
        }

        public virtual void Present()
        {
            // GetView must run before pages.ForEach, since it is what fills the pages list on
            // first use.
            GetView().Open();

            pages.ForEach(page => page.Present());

            // Each emitted settings value goes to both the general page and the Facebook widget;
            // ClearChanges runs only on completion, after the loaded values are applied.
            var subscription = retrieveSettingsAction.Execute()
                .ShowLoading(loader)
                .Do(generalPagePresenter.SetCurrentSettings)
                .Do(facebookConnectedWidgetPresenter.SetCurrentSettings)
                .DoOnCompleted(ClearChanges)
                .Subscribe();

            subscriptions.Add(subscription);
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

        private void OnFacebookUnlinkSuccess()
        {
            // After unlinking, the account page drops the link and the general page is presented
            // again so it reflects the new state.
            accountPagePresenter.UnlinkFromFacebook();
            generalPagePresenter.Present();
        }

        private void OnFacebookToggleValueChanged()
        {
            // Marks the general page dirty so its SaveIfNecessary sees a change from the Facebook
            // toggle.
            generalPagePresenter.SetAsDirty();
        }

        public void OnLogoutAttempt()
        {
            // The logout decision is made only after the zipped page saves complete.
            var subscription = SaveChanges()
                .DoOnCompleted(Logout)
                .Subscribe();

            subscriptions.Add(subscription);
        }

        private void Logout()
        {
            // For example, a player with no password and no social login gets the set-password
            // dialog, whose accept action opens the account page; both cancel actions do nothing.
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

        private void ContinueWithLogout()
        {
            // When the logout observable completes, the modal closes and the navigator is told
            // about the logout.
            logout.Invoke().DoOnCompleted(PresentLanding).Subscribe();
        }

        private void PresentLanding()
        {
            Close();
            navigator.OnLogout();
        }

        private void Close()
        {
            subscriptions.Dispose();
            GetView().Close().Subscribe();
        }

        public virtual void Hide()
        {
            // With no view created there is nothing to save or close, and calling GetView here
            // would create the modal.
            if (view.IsInstantiated())
            {
                SaveChanges()
                    .DoOnCompleted(Close)
                    .Subscribe();
            }
        }

        private IObservable<IList<Unit>> SaveChanges()
        {
            // Zip pairs up one emission from each page's save; callers act in DoOnCompleted, so
            // they continue once the zipped sequence completes.
            return Observable.Zip(pages.Select(pages => { return pages.SaveIfNecessary(); }));
        }

        public Type GetViewType()
        {
            return typeof(SettingsModal);
        }
    }
}
