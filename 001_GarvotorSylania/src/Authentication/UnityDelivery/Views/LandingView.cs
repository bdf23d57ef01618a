/*
 * Runs the landing screen, where the two log-in buttons are forwarded as events and the terms
 * button opens a web page. Show activates the screen and makes exactly one localized title image
 * visible. It picks the image for the requested language, falls back to English, and then falls
 * back to the first image in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core;
using UnityEngine;
using UnityEngine.UI;
using Functional.Maybe;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Views
{
    public class LandingView : MonoBehaviour
    {
        [SerializeField] private Button facebookLogInButton;
        [SerializeField] private Button emailLogInButton;
        [SerializeField] private Button termsAndConditionsButton;
        [SerializeField] private List<LocalizedImage> localizedTitleImages;
        public event Action OnLogInWithEmailRequested;
        public event Action OnLogInWithFacebook;

        /// <summary>
        /// Listeners are attached in Start, so clicks raise the events only after Unity has started
        /// this component.
        /// </summary>
        void Start()
        {
            facebookLogInButton.onClick.AddListener(() => OnLogInWithFacebook());
            emailLogInButton.onClick.AddListener(() => OnLogInWithEmailRequested());
            termsAndConditionsButton.onClick.AddListener(() => 
                Application.OpenURL("http://studio.example//terms"));
        }

        /// <summary>
        /// For example, asking for a language with no matching image shows the English image, or
        /// the first list entry if English is also missing.
        /// </summary>
        public virtual void Show(LanguageCode languageToDisplay)
        {
            gameObject.SetActive(true);
            // All images are hidden first so that a previous call with another language leaves no
            // second title visible.
            localizedTitleImages.ForEach(localizedImage => localizedImage.Hide());
            localizedTitleImages
                .Where(localizedImage => localizedImage.LocalizationIs(languageToDisplay))
                .FirstMaybe()
                .Do(localizedImage => localizedImage.Show())
                .DoWhenAbsent(ShowDefaultTitleImage);
        }

        private void ShowDefaultTitleImage()
        {
            localizedTitleImages
                .Where(localizedImage => localizedImage.LocalizationIs(LanguageCode.en))
                .FirstMaybe()
                .Do(localizedImage => localizedImage.Show())
                .DoWhenAbsent(localizedTitleImages.First().Show);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
