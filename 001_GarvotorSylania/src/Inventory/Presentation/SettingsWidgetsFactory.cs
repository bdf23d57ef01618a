/*
 * Builds the presenters for the settings pages and the Facebook unlink widget, holding the
 * actions, validators, translator, modal widget and loader that are injected once. Each Create
 * method pairs a view and, for the pages, the caller's Disposer with those shared dependencies and
 * returns a new presenter on every call. The same PlayerDetails, translator and loader instances
 * are shared by everything built here, while each dialog helper is constructed anew per call from
 * the translator and modal widget. The account page presenter takes an existing Facebook widget
 * presenter, so callers must create that widget first.
 */
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Domain.Services;
using Garvotor.Sylania.PlayerSettings.Presentation;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Inventory.Presentation
{
    public class SettingsWidgetsFactory
    {
        private readonly SaveSettings saveSettings;
        private readonly ToggleSetting toggleSetting;
        private readonly RetrieveAccountSettings retrieveAccountSettings;
        private readonly SaveUserAccountSettings saveUserAccountSettings;
        private readonly RetrieveCountries retrieveCountries;
        private readonly LogInWithEmail logInWithEmail;
        private readonly UnlinkSocialAccount unlinkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly AudioToggler audioToggler;
        private readonly ModalWidget modalWidget;
        private readonly Translator translator;
        private readonly LinkAccountPresenterFactory linkAccountPresenterFactory;
        private readonly UserNameValidator userNameValidator;
        private readonly PasswordValidator passwordValidator;
        /// <summary>
        /// A ForegroundSpinnerLoaderView, the loader passed to every presenter built here, as
        /// opposed to the LoaderView type that SettingsPresenter receives.
        /// </summary>
        private readonly ForegroundSpinnerLoaderView loader;

        /// <summary>
        /// Leaves every dependency null; the Create methods would then build presenters with null
        /// collaborators.
        /// </summary>
        public SettingsWidgetsFactory()
        {
        }
        
        public SettingsWidgetsFactory(
            SaveSettings saveSettings,
            ToggleSetting toggleSetting,
            LogInWithEmail logInWithEmail,
            UnlinkSocialAccount unlinkSocialAccount,
            PlayerDetails playerDetails,
            AudioToggler audioToggler,
            ModalWidget modalWidget,
            Translator translator,
            RetrieveAccountSettings retrieveAccountSettings,
            SaveUserAccountSettings saveUserAccountSettings,
            RetrieveCountries retrieveCountries,
            LinkAccountPresenterFactory linkAccountPresenterFactory,
            UserNameValidator userNameValidator,
            PasswordValidator passwordValidator,
            ForegroundSpinnerLoaderView loader)
        {
            this.saveSettings = saveSettings;
            this.toggleSetting = toggleSetting;
            this.retrieveAccountSettings = retrieveAccountSettings;
            this.saveUserAccountSettings = saveUserAccountSettings;
            this.retrieveCountries = retrieveCountries;
            this.logInWithEmail = logInWithEmail;
            this.unlinkSocialAccount = unlinkSocialAccount;
            this.playerDetails = playerDetails;
            this.audioToggler = audioToggler;
            this.modalWidget = modalWidget;
            this.translator = translator;
            this.linkAccountPresenterFactory = linkAccountPresenterFactory;
            this.userNameValidator = userNameValidator;
            this.passwordValidator = passwordValidator;
            this.loader = loader;
        }

        /// <summary>
        /// The Disposer is passed straight through, so the page's subscriptions end whenever the
        /// caller disposes it.
        /// </summary>
        public virtual GeneralSettingsPresenter CreateGeneralPagePresenter(
            GeneralSettingsPage page,
            Disposer subscriptions)
        {
            return new GeneralSettingsPresenter(
                page,
                saveSettings,
                toggleSetting,
                playerDetails,
                linkAccountPresenterFactory,
                audioToggler,
                translator,
                subscriptions,
                loader);
        }

        /// <summary>
        /// Reuses the caller's widget presenter instead of creating one, so the account page and
        /// the caller's event handlers work on the same instance.
        /// </summary>
        public virtual UserAccountSettingsPresenter CreateAccountPagePresenter(
            AccountSettingsPage accountPage,
            FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter,
            Disposer subscriptions)
        {
            return new UserAccountSettingsPresenter(
                accountPage,
                retrieveAccountSettings,
                retrieveCountries,
                saveUserAccountSettings,
                logInWithEmail,
                facebookConnectedWidgetPresenter,
                subscriptions,
                loader,
                playerDetails,
                new UserAccountSettingsDialog(translator, modalWidget),
                userNameValidator,
                passwordValidator);
        }

        /// <summary>
        /// Unlike the page methods, this takes no Disposer, so the caller's Disposer is not passed
        /// to the widget.
        /// </summary>
        public virtual FacebookConnectedWidgetPresenter CreateUnlinkFacebookAccountWidget(
            FacebookConnectedWidget view)
        {
            return new FacebookConnectedWidgetPresenter(
                view,
                unlinkSocialAccount,
                playerDetails,
                toggleSetting,
                new UnLinkedAccountModal(translator, modalWidget),
                loader);
        }
    }
}
