/*
 * Unity view for account settings. It shows the user name, email and country, hands back the
 * entered values, and raises events when a field changes, the country button is clicked or a
 * country is picked. Show must run before PresentCountries, because the country list is built from
 * the countries Show stores. Picking a country in the list updates the stored code, the highlight
 * and the flag.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Functional.Maybe;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Views
{
    public class AccountSettingsPage : MonoBehaviour
    {
        [SerializeField] TMP_InputField userName;
        [SerializeField] TMP_InputField newPassword;
        [SerializeField] TMP_InputField repeatNewPassword;
        [SerializeField] TextMeshProUGUI email;
        [SerializeField] TextMeshProUGUI countryName;
        [SerializeField] Image countryFlag;
        [SerializeField] Button countryButton;
        [SerializeField] GameObject countriesContainer;
        [SerializeField] CountryItemView countryItemViewPrefab;
        [SerializeField] UnityFacebookConnectedWidget facebookConnectedWidget;

        public event Action OnValueChanged;
        public event Action OnCountryButtonClick;
        public event Action OnCountrySelected;

        private Collections.Map<string, Sprite> allFlagSprites;
        /// <summary>
        /// Created in Awake, filled on the first PresentCountries and reused afterwards.
        /// </summary>
        private List<CountryItemView> allCountryItems;

        /// <summary>
        /// Starts as the user's stored code and is replaced when a list item is picked; GetCountry
        /// returns it.
        /// </summary>
        private string userCountryCode;
        private List<Country> countries;

        private void Awake()
        {
            countryButton.onClick.AddListener(() => OnCountryButtonClick.Invoke());
            allCountryItems = new List<CountryItemView>();

            // Any change in the three fields raises OnValueChanged, including text set by code in
            // Show and Reset.
            newPassword.onValueChanged.AddListener(_ => OnValueChanged.Invoke());
            repeatNewPassword.onValueChanged.AddListener(_ => OnValueChanged.Invoke());
            userName.onValueChanged.AddListener(_ => OnValueChanged.Invoke());
        }

        /// <summary>
        /// Clears only the password fields, so a refilled page does not keep a previously typed
        /// password.
        /// </summary>
        private void Reset()
        {
            this.newPassword.text = string.Empty;
            this.repeatNewPassword.text = string.Empty;
        }

        public virtual void Show(string userName, string email, string userCountryCode, List<Country> countries)
        {
            this.countries = countries;
            Reset();
            this.userName.text = userName;
            this.email.text = email;
            this.userCountryCode = userCountryCode;
            ShowUserCountry(countries);
        }

        public UnityFacebookConnectedWidget GetFacebookUnlinkAccountWidget()
        {
            return facebookConnectedWidget;
        }

        public Maybe<string> GetPassword()
        {
            // An empty field becomes Nothing, which the presenter treats as no new password
            // entered.
            return newPassword.text == string.Empty ? Maybe<string>.Nothing : newPassword.text.ToMaybe();
        }

        public Maybe<string> GetRepeatedPassword()
        {
            return repeatNewPassword.text == string.Empty ? Maybe<string>.Nothing : repeatNewPassword.text.ToMaybe();
        }

        public string GetUsername()
        {
            return userName.text;
        }

        public string GetCountry()
        {
            return userCountryCode;
        }

        public void PresentCountries()
        {
            // If the list was built from an empty country list it stays empty, so the next call
            // tries to build it again.
            if (allCountryItems.IsEmpty())
            {
                CreateCountryList(countries);
            }

            ShowCurrentlySelectedInList();
        }

        private void CreateCountryList(List<Country> countries)
        {
            foreach (var country in countries)
            {
                var countryItem = Instantiate(countryItemViewPrefab, countriesContainer.transform);
                allCountryItems.Add(countryItem);
                // Items start unselected; ShowCurrentlySelectedInList applies the highlight
                // afterwards.
                countryItem.Show(country.Name, country.Code, SelectNewCountry, false);
            }
        }

        private void SelectNewCountry(string selectedCountryCode, string selectedCountryName)
        {
            userCountryCode = selectedCountryCode;
            ShowCurrentlySelectedInList();
            ShowCountryFlag(selectedCountryCode, selectedCountryName);
            OnCountrySelected.Invoke();
        }

        private void ShowUserCountry(List<Country> countries)
        {
            // If no country matches the stored code, the name and flag are left as they were.
            countries.FirstMaybe(aCountry => userCountryCode == aCountry.Code)
                .Do(country => ShowCountryFlag(userCountryCode, country.Name));
        }

        private void ShowCountryFlag(string countryCode, string countryName)
        {
            this.countryName.text = countryName;

            // The path uses the lowercased code, so code "ES" loads "Sprites/Flags/es". The loaded
            // sprite is copied with Instantiate before it is assigned.
            Sprite prefabSprite = Resources.Load<Sprite>("Sprites/Flags/" + countryCode.ToLower());
            Sprite newSprite = Instantiate(prefabSprite);
            countryFlag.sprite = newSprite;
        }

        private void ShowCurrentlySelectedInList()
        {
            // All items are unselected first, so only the first item with the matching code stays
            // highlighted.
            allCountryItems.ForEach(item => item.Unselect());
            allCountryItems.FirstMaybe(item => userCountryCode == item.Code)
                .Do(item => item.SetSelected());
        }
    }
}
