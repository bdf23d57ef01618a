/*
 * Builds the settings page presenters and the Facebook unlink widget presenter from a fixed set of
 * actions, validators and UI services. Each dependency is given once to the constructor and handed
 * on to every presenter it creates. The player details, toggle action, translator, modal widget
 * and loader are shared between the presenters. SettingsPresenter calls these methods while its
 * modal is being created. It creates the Facebook widget presenter first because the account page
 * presenter receives it as a parameter.
 */
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Core.Domain.Services;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Presentation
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
        private readonly Authentication.Core.PlayerDetails playerDetails;
        private readonly AudioToggler audioToggler;
        private readonly ModalWidget modalWidget;
        private readonly Translator translator;
        private readonly LinkAccountPresenterFactory linkAccountPresenterFactory;
        private readonly UserNameValidator userNameValidator;
        private readonly PasswordValidator passwordValidator;
        private readonly ForegroundSpinnerLoaderView loader;

        /// <summary>
        /// With this constructor every dependency stays null. The Create methods are virtual, so a
        /// subclass can override them instead of using these fields.
        /// </summary>
        public SettingsWidgetsFactory()
        {
        }
        
        public SettingsWidgetsFactory(SaveSettings saveSettings, ToggleSetting toggleSetting,
            LogInWithEmail logInWithEmail, UnlinkSocialAccount unlinkSocialAccount,
            Authentication.Core.PlayerDetails playerDetails, AudioToggler audioToggler, ModalWidget modalWidget,
            Translator translator, RetrieveAccountSettings retrieveAccountSettings,
            SaveUserAccountSettings saveUserAccountSettings, RetrieveCountries retrieveCountries,
            LinkAccountPresenterFactory linkAccountPresenterFactory, UserNameValidator userNameValidator, 
            PasswordValidator passwordValidator, ForegroundSpinnerLoaderView loader)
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
        /// Metrics is passed in per call rather than stored. The general page gets the save and
        /// toggle actions, player details, audio toggler, link factory, translator and loader.
        /// </summary>
        public virtual GeneralSettingsPresenter CreateGeneralPagePresenter(GeneralSettingsPage page,
            Disposer subscriptions, Metrics metrics)
        {
            return new GeneralSettingsPresenter(page, saveSettings, toggleSetting, playerDetails,
                linkAccountPresenterFactory,
                audioToggler,
                translator, loader, metrics);
        }

        /// <summary>
        /// The caller must pass the same FacebookConnectedWidgetPresenter it wires for unlink
        /// events, so that the account page and the owner both act on one widget. A new
        /// UserAccountSettingsDialog is built on each call from the shared translator and modal
        /// widget. The Disposer is passed through, so the owner's Close ends the account page's
        /// subscriptions.
        /// </summary>
        public virtual UserAccountSettingsPresenter CreateAccountPagePresenter(AccountSettingsPage accountPage,
            FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter, Disposer subscriptions)
        {
            return new UserAccountSettingsPresenter(accountPage, retrieveAccountSettings, retrieveCountries,
                saveUserAccountSettings, logInWithEmail, facebookConnectedWidgetPresenter, subscriptions, loader,
                playerDetails, new UserAccountSettingsDialog(translator, modalWidget), userNameValidator,
                passwordValidator);
        }

        /// <summary>
        /// The widget uses the same toggle action as the general page, so both write settings
        /// through one action. Each call also builds a new UnLinkedAccountModal from the shared
        /// translator and modal widget.
        /// </summary>
        public virtual FacebookConnectedWidgetPresenter CreateUnlinkFacebookAccountWidget(FacebookConnectedWidget view)
        {
            return new FacebookConnectedWidgetPresenter(view, unlinkSocialAccount, playerDetails,
                toggleSetting,
                new UnLinkedAccountModal(translator, modalWidget), loader);
        }
    }
}
