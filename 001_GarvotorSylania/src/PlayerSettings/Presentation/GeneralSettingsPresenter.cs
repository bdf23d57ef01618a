/*
 * Drives the general settings page: it shows the player's profile, email and version, and turns
 * the page's toggle and button events into setting changes, audio and vibration effects, support
 * requests and account events. The constructor wraps each action in a delegate so that the other
 * methods depend only on those delegates. Only the mail news toggle marks the page dirty, so only
 * that change, or one flagged from outside through SetAsDirty, makes Save run. Save is reached
 * through the base class's SaveIfNecessary, called from Hide or by the owning presenter. A
 * successful Facebook link re-presents the page and then raises OnFacebookLinkEvent.
 */
using System;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Utils.Vibration;
using Garvotor.Platform.Support.View;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.PlayerSettings.Presentation
{
    public class GeneralSettingsPresenter : SettingsPagePresenter
    {
        private readonly GeneralSettingsPage view;
        private readonly AudioToggler audioToggler;
        private readonly LandingPresenter landingPresenter;
        private readonly UserAccountSettingsPresenter userAccountSettingsPresenter;
        private readonly Translator translator;
        private readonly Metrics metrics;
        private readonly Action<ToggleProperty, bool> toggleSetting;
        private readonly Func<Shared.Core.UserProfile> userProfile;
        private readonly Func<string> email;
        private readonly Func<IObservable<Unit>> saveSettings;
        private readonly LinkAccountPresenter linkAccountPresenter;
        public event Action OnAccountButtonClick;
        public event Action OnFacebookLinkEvent;

        protected GeneralSettingsPresenter()
        {
        }

        /// <summary>
        /// The view's events are subscribed here, once per instance. The Facebook link widget
        /// presenter is built from the page's own widget, so linking from this page reports back
        /// through OnFacebookLinkSuccess.
        /// </summary>
        public GeneralSettingsPresenter(GeneralSettingsPage view, SaveSettings saveSettingsAction,
            ToggleSetting toggleSettingAction, Authentication.Core.PlayerDetails playerDetails,
            LinkAccountPresenterFactory linkAccountPresenterFactory, AudioToggler audioToggler,
            Translator translator, LoaderView loader, Metrics metrics)
        {
            // Each save runs the action inside the loader, so a spinner covers the request for as
            // long as the returned observable is active.
            saveSettings = () => Loader.Presentation.Loader.ShowLoading(saveSettingsAction.Execute(), loader);
            toggleSetting = toggleSettingAction.Execute;
            // The profile is read again on every call. With no profile present, OrElse throws
            // InvalidSession, so Present and the support button cannot run without a session.
            userProfile = () => playerDetails.GetProfile().OrElse(() => new InvalidSession());
            email = playerDetails.GetEmail;
            this.view = view;
            this.audioToggler = audioToggler;
            this.translator = translator;
            this.metrics = metrics;
            view.OnSoundToggle += ToggleSound;
            view.OnMusicToggle += ToggleMusic;
            view.OnVibrationToggle += ToggleVibration;
            view.OnMailNewsToggle += MailNewsToggle;
            view.OnSupportButtonClick += () => { OnSupportButtonClick(); };
            view.OnUserAccountClick += () => { OnAccountButtonClick(); };
            linkAccountPresenter = linkAccountPresenterFactory.Create(view.GetFacebookLinkAccountWidget());
            linkAccountPresenter.OnLinkSuccess += OnFacebookLinkSuccess;
        }

        public override void Present()
        {
            // The profile and email are fetched fresh here, so calling Present again after linking
            // or unlinking shows the updated account state.
            view.Show(userProfile(), email());
            view.UpdateVersionNumber(translator.Translate("TID_app_name"));
            linkAccountPresenter.Present(Metrics.LinkSocialAccountLocation.Settings);
            // Clearing the flag last means that showing the page never counts as an unsaved
            // change.
            ClearChanges();
        }

        /// <summary>
        /// The owning presenter calls this after retrieving the settings. Clearing the flag
        /// afterwards keeps the loaded values from being treated as edits to save.
        /// </summary>
        public virtual void SetCurrentSettings(UserSettings settings)
        {
            view.SetToggleValues(settings);
            ClearChanges();
        }

        protected override IObservable<Unit> Save()
        {
            return saveSettings();
        }

        /// <summary>
        /// The choice is sent to the toggle action and applied to the audio at once. The page is
        /// not marked dirty, so this alone does not make SaveIfNecessary call Save.
        /// </summary>
        public void ToggleSound(bool active)
        {
            toggleSetting(ToggleProperty.Sound, active);
            audioToggler.ToggleSFX(active);
        }

        public void ToggleMusic(bool active)
        {
            toggleSetting(ToggleProperty.Music, active);
            audioToggler.ToggleMusic(active);
        }

        /// <summary>
        /// The new state is applied first, then a single selection pulse is played.
        /// </summary>
        private void ToggleVibration(bool active)
        {
            toggleSetting(ToggleProperty.Vibration, active);
            VibrationService.SetEnabled(active);
            VibrationService.Vibrate(VibrationType.VIBRATION_SELECTION);
        }

        /// <summary>
        /// This is the only toggle that marks the page dirty, so mail news changes are the ones
        /// persisted when the page is hidden or the settings are saved.
        /// </summary>
        public void MailNewsToggle(bool active)
        {
            SetAsDirty();
            toggleSetting(ToggleProperty.MailNews, active);
        }

        /// <summary>
        /// Re-presenting refreshes the profile and the link widget before the owner is told, so the
        /// owner can update the account page.
        /// </summary>
        private void OnFacebookLinkSuccess()
        {
            Present();
            OnFacebookLinkEvent();
        }

        /// <summary>
        /// Collects the product name and version from Unity's Application, plus the player's id,
        /// username and email, logs a navigation metric, and opens the support contact form with
        /// those values.
        /// </summary>
        private void OnSupportButtonClick()
        {
            var siteToken = "https://helpdesk.example";
            var game = Application.productName;
            var gameVersion = Application.version;
            var userId = userProfile().Id.ToString();
            var userName = userProfile().Username;
            var userAccount = email();

            metrics.LogEvent("nav_click_support");

            var supportView = new SupportView(siteToken, game, gameVersion, userId, userName, userAccount);
            supportView.OpenContactForm();
        }

        /// <summary>
        /// The save is subscribed without handling its result. If nothing is dirty, SaveIfNecessary
        /// returns a unit at once and no request is made.
        /// </summary>
        public virtual void Hide()
        {
            SaveIfNecessary().Subscribe();
        }
    }
}
