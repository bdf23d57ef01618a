/*
 * Unity view for the general settings page. It reflects the sound, music, vibration and mail news
 * settings in toggles, shows the account name, email, avatar and game version, and raises events
 * for toggle changes and button clicks. The sound, music and vibration toggles are inverted, so a
 * toggle that is on means the setting is off; mail news is not inverted.
 */
using System;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Views
{
    public class GeneralSettingsPage : MonoBehaviour
    {
        private const string TERMS_URL = "http://company.example//terms";

        [SerializeField] Toggle sound;
        [SerializeField] Toggle music;
        [SerializeField] Toggle vibration;
        [SerializeField] Toggle mailNews;
        [SerializeField] TextMeshProUGUI accountName;
        [SerializeField] TextMeshProUGUI accountEmail;
        [SerializeField] TextMeshProUGUI gameVersion;
        [SerializeField] UserAvatar avatar;
        [SerializeField] Button accountButton;
        [SerializeField] Button supportButton;
        [SerializeField] Button termsAndConditionsButton;
        [SerializeField] GameObject facebookAccountContainer;
        [SerializeField] UnityLinkAccountWidget facebookLoginContainer;
        [SerializeField] TextMeshProUGUI facebookName;
        [SerializeField] Button facebookAccountButton;

        public event Action<bool> OnSoundToggle;
        public event Action<bool> OnMusicToggle;
        public event Action<bool> OnVibrationToggle;
        public event Action<bool> OnMailNewsToggle;
        public event Action OnSupportButtonClick;
        public event Action OnUserAccountClick;

        private void Awake()
        {
            // The inverted toggles negate their value, so switching the sound toggle on raises
            // OnSoundToggle(false).
            sound.onValueChanged.AddListener(value => OnSoundToggle(!value));
            music.onValueChanged.AddListener(value => OnMusicToggle(!value));
            vibration.onValueChanged.AddListener(value => OnVibrationToggle(!value));
            mailNews.onValueChanged.AddListener(value => OnMailNewsToggle(value));
            accountButton.onClick.AddListener(() => OnUserAccountClick.Invoke());
            // Both account buttons raise the same event.
            facebookAccountButton.onClick.AddListener(() => OnUserAccountClick.Invoke());
            // The terms button opens a fixed web page directly instead of raising an event.
            termsAndConditionsButton.onClick.AddListener(() => Application.OpenURL(TERMS_URL));
            supportButton.onClick.AddListener(() => OnSupportButtonClick.Invoke());
        }

        public virtual void Show(UserProfile userProfile, string email)
        {
            // Exactly one of the two Facebook areas is active: the connected account for Facebook
            // profiles, the link widget otherwise.
            facebookAccountContainer.SetActive(userProfile.IsFromFacebook);
            facebookLoginContainer.gameObject.SetActive(!userProfile.IsFromFacebook);
            gameObject.SetActive(true);
            SetAccountInfo(userProfile, email);
        }

        public virtual void UpdateVersionNumber(string appName)
        {
            // Shows the given app name, then " - ", then the application version from Unity's
            // player settings.
            gameVersion.text = appName + " - " + Application.version;
        }

        public virtual void SetToggleValues(UserSettings userSettings)
        {
            // For example, Sound true turns the toggle off. Assigning isOn raises onValueChanged
            // when the value changes, so the toggle events can fire from here too.
            SetInvertedToggle(sound, userSettings.Sound);
            SetInvertedToggle(music, userSettings.Music);
            SetInvertedToggle(vibration, userSettings.Vibration);
            mailNews.isOn = userSettings.MailNews;
        }

        private void SetInvertedToggle(Toggle toggle, bool value) => toggle.isOn = !value;

        private void SetAccountInfo(UserProfile userProfile, string email)
        {
            accountEmail.text = email;
            UpdateName(userProfile);
            UpdateAvatar(userProfile);
        }

        public virtual void UpdateAvatar(UserProfile userProfile)
        {
            avatar.Show(userProfile: userProfile);
        }

        public virtual void UpdateName(UserProfile userProfile)
        {
            // The same display name goes to both the account label and the Facebook label.
            accountName.text = facebookName.text = userProfile.DisplayName;
        }

        public UnityLinkAccountWidget GetFacebookLinkAccountWidget()
        {
            return facebookLoginContainer;
        }
    }
}
