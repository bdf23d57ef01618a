/*
 * View for the player settings screen. It forwards toggle and button input outward through its
 * events, and a caller fills it with the profile, e-mail, version string and stored settings. The
 * view hides itself in Awake and appears only on Show, which also shows the Facebook options only
 * for Facebook profiles.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Views
{
    public class SettingsView : MonoBehaviour
    {
        public event Action<bool> OnSoundToggle;
        public event Action<bool> OnNotificationSoundToggle;
        public event Action<bool> OnMailNewsToggle;
        public event Action<bool> OnFacebookShowMyNameToggle;
        public event Action<bool> OnFacebookShowMyPhotoToggle;
        public event Action OnUserAccountClick;
        public event Action OnLogout;

        [SerializeField] private AnimatedToggle sound;

        [SerializeField] private AnimatedToggle notificationSound;

        [SerializeField] private AnimatedToggle mailNews;

        [SerializeField] private AnimatedToggle facebookShowMyName;

        [SerializeField] private AnimatedToggle facebookShowMyPhoto;

        [SerializeField] private GameObject facebookSettingsHolder;

        [SerializeField] private TextMeshProUGUI accountName;

        [SerializeField] private TextMeshProUGUI accountEmail;

        [SerializeField] private TextMeshProUGUI gameVersion;
        
        [SerializeField] private UserAvatar avatar;

        [SerializeField] private Button accountButton;

        [SerializeField] private Button closeSession;


        private void Awake()
        {
            // Deactivating the object in Awake defers Start until the first Show activates it, so
            // the event wiring below happens on first display.
            Hide();
        }

        private void Start()
        {
            // Adding an event to another event copies its current subscribers at this moment, so
            // handlers attached to OnSoundToggle and the other toggle events after Start are not
            // reached; they must subscribe before the first Show.
            sound.OnToggle += OnSoundToggle;
            notificationSound.OnToggle += OnNotificationSoundToggle;
            mailNews.OnToggle += OnMailNewsToggle;
            facebookShowMyName.OnToggle += OnFacebookShowMyNameToggle;
            facebookShowMyPhoto.OnToggle += OnFacebookShowMyPhotoToggle;
            // These lambdas read the events at click time, so subscribers added later to
            // OnUserAccountClick and OnLogout are still called.
            accountButton.onClick.AddListener(() => OnUserAccountClick());
            closeSession.onClick.AddListener(() => OnLogout());
        }

        public virtual void Show(UserProfile userProfile, string email)
        {
            // The Facebook toggles are hidden for profiles that are not from Facebook.
            facebookSettingsHolder.SetActive(userProfile.IsFromFacebook);
            gameObject.SetActive(true);
            SetAccountInfo(userProfile, email);
        }
        
        public virtual void UpdateVersionNumber(string appName)
        {
            // Shows appName, then " - ", then the application's version string.
            gameVersion.text = appName + " - " + Application.version;
        }
        
        public virtual void SetToggleValues(UserSettings userSettings)
        {
            sound.SetValue(userSettings.Sound);
            mailNews.SetValue(userSettings.MailNews);
            notificationSound.SetValue(userSettings.NotificationSound);
            facebookShowMyName.SetValue(userSettings.FacebookShowMyName);
            facebookShowMyPhoto.SetValue(userSettings.FacebookShowMyPhoto);
        }

        private void SetAccountInfo(UserProfile userProfile, string email)
        {
            accountEmail.text = email;

            UpdateName(userProfile);
            UpdateAvatar(userProfile);
        }

        public virtual void UpdateAvatar(UserProfile userProfile)
        {
            avatar.Show(userProfile, false);
        }

        public virtual void UpdateName(UserProfile userProfile)
        {
            accountName.text = userProfile.DisplayName;
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
