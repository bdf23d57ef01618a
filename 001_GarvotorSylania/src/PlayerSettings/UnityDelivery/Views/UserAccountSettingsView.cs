/*
 * Drives the account settings screen: Show fills the name, email and country fields, builds one
 * selectable item per country that has a flag sprite, and marks the user's current country, while
 * Hide deactivates the screen and destroys those items. Editing the name or either password field,
 * or showing a country, reveals the save button. Saving and going back only raise events that
 * carry the entered values; the handlers decide what happens. The chosen country code lives in
 * userCountryCode: Show sets it, each pick in the pop-up replaces it, and OnSaveSettings sends it.
 * Flag sprites are loaded once in Awake and looked up by lower-cased country code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Utils;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Garvotor.Sylania.Shared.Core.IEnumerableExtensions;
using Button = UnityEngine.UI.Button;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Views
{
    public class UserAccountSettingsView : MonoBehaviour, BackAble
    {
        [SerializeField] private Button backButton;
        [SerializeField] private Button saveButton;
        [SerializeField] private TMP_InputField userName;
        [SerializeField] private TMP_InputField newPassword;
        [SerializeField] private TMP_InputField repeatNewPassword;
        [SerializeField] private TextMeshProUGUI email;
        [SerializeField] private TextMeshProUGUI countryName;
        [SerializeField] private Image countryFlag;
        [SerializeField] private Button countryButton;
        [SerializeField] private GameObject countrySelectorPopUp;
        [SerializeField] private Button countrySelectorPopUpCancelButton;
        [SerializeField] private GameObject countriesContainer;
        [SerializeField] private CountryItemView countryItemViewPrefab;
        [SerializeField] private UnityUnlinkAccountWidgetView facebookDetailsContainer;
        [SerializeField] private UnityLinkAccountWidget facebookLoginContainer;
        [SerializeField] private TextMeshProUGUI facebookName;
        [SerializeField] private UserAvatar facebookAvatar;
        /// <summary>
        /// Keyed by sprite asset name, while every lookup uses the lower-cased country code, so a
        /// code "ES" only finds a sprite named "es".
        /// </summary>
        private Map<string, Sprite> allFlagSprites;
        /// <summary>
        /// Filled by InitializeCountries and emptied by Hide; its emptiness is what tells Show to
        /// build the items again.
        /// </summary>
        private List<CountryItemView> allCountryItems;

        /// <summary>
        /// The code sent on save: the code given to Show, replaced by each pick in the country
        /// pop-up.
        /// </summary>
        private string userCountryCode;

        /// <summary>
        /// Receives SaveSettings as a callback plus whether the save button is showing, so the
        /// handler can offer to save pending edits before leaving.
        /// </summary>
        public event Action<Action, bool> OnBackClick;

        /// <summary>
        /// Arguments are user name, new password, repeated password and country code; a password is
        /// Nothing when its field is empty.
        /// </summary>
        public event Action<string, Maybe<string>, Maybe<string>, string> OnSaveSettings;

        /// <summary>
        /// The list must exist before the closing Hide, which walks and clears it, so the screen
        /// starts inactive with no items.
        /// </summary>
        private void Awake()
        {
            backButton.onClick.AddListener(
                () =>
                {
                    OnBackClick(SaveSettings, saveButton.IsActive());
                }
            );
            saveButton.onClick.AddListener(SaveSettings);
            countryButton.onClick.AddListener(() => countrySelectorPopUp.SetActive(true));
            countrySelectorPopUpCancelButton.onClick.AddListener(HideCountryPopUp);
            // ToDictionary throws if two flag sprites share a name.
            allFlagSprites = Resources.LoadAll<Sprite>("Sprites/Flags")
                .ToDictionary(key => key.name).ToMap();
            allCountryItems = new List<CountryItemView>();
            newPassword.onValueChanged.AddListener(_ => EnableSaveButton());
            repeatNewPassword.onValueChanged.AddListener(_ => EnableSaveButton());
            userName.onValueChanged.AddListener(_ => EnableSaveButton());
            Hide();
        }

        /// <summary>
        /// An open country pop-up is closed without leaving the screen; otherwise this acts as the
        /// back button and raises OnBackClick.
        /// </summary>
        public void OnBack()
        {
            if (countrySelectorPopUp.active)
            {
                countrySelectorPopUpCancelButton.SimulateClick();
            }
            else
            {
                backButton.SimulateClick();
            }
        }

        /// <summary>
        /// Only the password fields are cleared; Show overwrites the name and email itself.
        /// </summary>
        private void Reset()
        {
            newPassword.text = String.Empty;
            repeatNewPassword.text = String.Empty;
        }

        private void EnableSaveButton()
        {
            saveButton.gameObject.SetActive(true);
        }

        private void HideCountryPopUp()
        {
            countrySelectorPopUp.SetActive(false);
        }

        public virtual void Show(string userName, string email, string userCountryCode, List<Country> countries)
        {
            Reset();
            this.userName.text = userName;
            this.email.text = email;
            this.userCountryCode = userCountryCode;
            // Country items are built when there are none: on the first Show and on each Show
            // after Hide, which destroys them.
            if (allCountryItems.IsEmpty())
            {
                InitializeCountries(countries);
            }

            // Items survive when Show runs twice without Hide, so the old mark is removed before
            // the current country is marked.
            UnCheckSelectedCountries();
            CheckCountry(userCountryCode, countries);
            // Hidden only at this point because CheckCountry turns the button on through
            // ShowCountry; the button stays hidden until the user changes something.
            saveButton.gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        /// <summary>
        /// An unknown code does nothing at all. A country that has no flag gets no item, so no item
        /// is marked for it.
        /// </summary>
        private void CheckCountry(string countryCode, List<Country> countries)
        {
            countries.FirstMaybe(aCountry => countryCode == aCountry.Code).Do(
                country =>
                {
                    ShowCountry(countryCode, country.Name);
                    allCountryItems.FirstMaybe(item => item.Code == countryCode).Do(item => item.SetSelected());
                }
            );
        }

        private void UnCheckSelectedCountries()
        {
            allCountryItems.ForEach(item => item.Unselect());
        }

        /// <summary>
        /// Items follow the order of countries, and a country whose lower-cased code has no sprite
        /// is skipped; each item reports its code and name to OnSelectNewCountry.
        /// </summary>
        private void InitializeCountries(List<Country> countries)
        {
            foreach (var country in countries)
            {
                allFlagSprites.Get(country.Code.ToLower()).Do(
                    flag =>
                    {
                        var boxView = Instantiate(countryItemViewPrefab, countriesContainer.transform);
                        boxView.Show(country.Name, country.Code, OnSelectNewCountry);
                        allCountryItems.Add(boxView);
                    }
                );
            }
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
            foreach (var item in allCountryItems)
            {
                // The whole row goes, and the list is cleared, so the next Show builds the items
                // again.
                Destroy(item.gameObject);
            }
            allCountryItems.Clear();
        }

        private void SaveSettings()
        {
            // An empty field becomes Nothing so the handler can tell "no new password" from a
            // value; whitespace is not empty, so " " is sent as Just(" ").
            Maybe<string> newPass = newPassword.text == String.Empty ? Maybe<string>.Nothing : newPassword.text.ToMaybe();
            Maybe<string> repeatNewPass = repeatNewPassword.text == String.Empty ? Maybe<string>.Nothing : repeatNewPassword.text.ToMaybe();
            OnSaveSettings(userName.text, newPass, repeatNewPass, userCountryCode);
        }

        /// <summary>
        /// Unselects each item that reports itself selected, shows the picked country (which also
        /// reveals the save button) and closes the pop-up.
        /// </summary>
        private void OnSelectNewCountry(string selectedCountryCode, string selectedCountryName)
        {
            userCountryCode = selectedCountryCode;
            // ToList finishes the filter before any Unselect runs and gives the List.ForEach used
            // next.
            allCountryItems.Where(country => country.IsSelectedCountry()).ToList()
                .ForEach(country => country.Unselect());
            ShowCountry(selectedCountryCode, selectedCountryName);
            HideCountryPopUp();
        }

        /// <summary>
        /// The name is always replaced, but the flag is only replaced when a sprite exists for the
        /// code; otherwise the previous flag stays on screen.
        /// </summary>
        private void ShowCountry(string countryCode, string countryName)
        {
            this.countryName.text = countryName;
            allFlagSprites.Get(countryCode.ToLower()).Do(flag => countryFlag.sprite = flag);
            EnableSaveButton();
        }

        public UnityLinkAccountWidget GetFacebookLinkAccountWidget()
        {
            return facebookLoginContainer;
        }

        public UnityUnlinkAccountWidgetView GetFacebookUnlinkAccountWidget()
        {
            return facebookDetailsContainer;
        }

        /// <summary>
        /// Fills the linked account's display name and avatar from the profile.
        /// </summary>
        public virtual void SetFacebookDetails(UserProfile profile)
        {
            facebookName.text = profile.DisplayName;
            facebookAvatar.Show(profile);
        }
    }
}
