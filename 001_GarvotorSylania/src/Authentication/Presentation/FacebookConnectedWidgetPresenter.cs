/*
 * Drives the widget shown once a social account is linked: it turns the view's unlink request and
 * two privacy toggles into actions and reports outcomes through two events. An unlink goes from
 * the view to a confirmation modal, then to the UnlinkSocialAccount observable shown with the
 * loader, and ends in OnUnlinkSuccess or an error modal. Each toggle raises OnToggleValueChanged,
 * stores the setting, then redraws the profile from PlayerDetails. Subscriptions made while
 * unlinking are held in one Disposer that Hide releases.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class FacebookConnectedWidgetPresenter
    {
        private readonly FacebookConnectedWidget view;
        private readonly UnlinkSocialAccount unlinkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly ToggleSetting toggleSetting;
        private readonly LoaderView loader;
        private readonly Disposer subscriptions;
        private readonly UnLinkedAccountModal unLinkedAccountModal;
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscriber attached
        /// does not throw.
        /// </summary>
        public event Action OnUnlinkSuccess = () => { };
        public event Action OnToggleValueChanged = () => { };

        /// <summary>
        /// Usable only by subclasses; it sets no field and attaches no view handler, so the base
        /// members have nothing to work on.
        /// </summary>
        protected FacebookConnectedWidgetPresenter()
        {
        }
        
        public FacebookConnectedWidgetPresenter(FacebookConnectedWidget view, UnlinkSocialAccount unlinkSocialAccount, PlayerDetails playerDetails, 
            ToggleSetting toggleSetting, UnLinkedAccountModal unLinkedAccountModal, LoaderView loader)
        {
            this.view = view;
            this.unlinkSocialAccount = unlinkSocialAccount;
            this.playerDetails = playerDetails;
            this.toggleSetting = toggleSetting;
            this.unLinkedAccountModal = unLinkedAccountModal;
            this.loader = loader;
            
            // These handlers are attached once here and never detached, so they stay attached
            // across any number of Present and Hide calls.
            view.OnUnlink += OnUnlinkAttempt;
            view.OnShowMyNameValueChanged += OnShowMyNameValueChanged;
            view.OnShowMyPhotoValueChanged += OnShowMyPhotoValueChanged;

            subscriptions = new Disposer();
        }

        public virtual void Present()
        {
            view.Show();
        }

        public void OnUnlinkAttempt()
        {
            unLinkedAccountModal.ShowUnlinkConfirmation(Unlink);
        }
        
        /// <summary>
        /// Runs only when the user confirms the modal; the loader shows while the observable runs,
        /// and the subscription is kept so that Hide can dispose it.
        /// </summary>
        private void Unlink()
        {
            var subscription = unlinkSocialAccount
                .Execute()
                .ShowLoading(loader)
                .Subscribe(
                    _ => { OnUnlink(); },
                    OnUnlinkError
                );
            
            subscriptions.Add(subscription);
        }
        
        private void OnUnlinkError(Exception obj)
        {
            unLinkedAccountModal.ShowUnlinkError();
        }

        private void OnUnlink()
        {
            OnUnlinkSuccess();
        }

        public void OnShowMyNameValueChanged(bool active)
        {
            OnToggleValueChanged();
            toggleSetting.Execute(ToggleProperty.ShowMyFacebookName, active);
            // The profile is read from PlayerDetails again after the setting call rather than
            // being cached, and the whole profile is passed back to the view.
            view.SetupProfile(playerDetails.GetProfile().Value);
        }

        public void OnShowMyPhotoValueChanged(bool active)
        {
            OnToggleValueChanged();
            toggleSetting.Execute(ToggleProperty.ShowMyFacebookPicture, active);
            view.SetupProfile(playerDetails.GetProfile().Value);
        }

        public virtual void Hide()
        {
            view.Hide();
            // Disposes the subscriptions gathered by Unlink along with hiding the view.
            subscriptions.Dispose();
        }

        public virtual void SetupProfile(UserProfile profile)
        {
            view.SetupProfile(profile);
        }
        
        public virtual void SetCurrentSettings(PlayerSettings.Core.Domain.UserSettings generalSettings)
        {
            view.SetupToggles(generalSettings);
        }
    }
}
