/*
 * Shows a linked Facebook account with its name, avatar and two privacy toggles. Clicks on unlink
 * and changes to either toggle are passed on as events for a presenter. SetupProfile and
 * SetupToggles only fill in what is displayed, and Show and Hide switch the game object on and
 * off.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Views
{
    public class UnityFacebookConnectedWidget : MonoBehaviour, FacebookConnectedWidget
    {
        [SerializeField] private Button unlinkButton;
        [SerializeField] private TextMeshProUGUI name;
        [SerializeField] private UserAvatar avatar;
        [SerializeField] private Toggle showMyName;
        [SerializeField] private Toggle showMyPhoto;

        public event Action<bool> OnShowMyNameValueChanged;
        public event Action<bool> OnShowMyPhotoValueChanged;
        public event Action OnUnlink;

        /// <summary>
        /// Wiring in Awake attaches the listeners before any SetupToggles call made after
        /// activation.
        /// </summary>
        private void Awake()
        {
            unlinkButton.onClick.AddListener(() => OnUnlink());
            showMyName.onValueChanged.AddListener(value => OnShowMyNameValueChanged(value));
            showMyPhoto.onValueChanged.AddListener(value => OnShowMyPhotoValueChanged(value));
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
        
        public void SetupProfile(UserProfile profile)
        {
            name.text = profile.DisplayName;
            avatar.Show(profile, false);
        }

        /// <summary>
        /// Toggle.isOn invokes onValueChanged when the value actually changes, so loading settings
        /// here raises the two events with the loaded values.
        /// </summary>
        public void SetupToggles(UserSettings userSettings)
        {
            showMyName.isOn = userSettings.FacebookShowMyName;
            showMyPhoto.isOn = userSettings.FacebookShowMyPhoto;
        }
    }
}
