/*
 * Shows a collapsible list of language buttons: the chosen language sits on the first button, the
 * others fill the following buttons, and clicking any button makes its language the new choice.
 * Setup must run before SelectLanguage, because it supplies the translator for the button labels
 * and indexes the serialized languages by code. Expanding and collapsing tween the holder's
 * preferred size between minSize and maxSize, and only one tween runs at a time.
 */
using System;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Translation;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    public class UnityLanguageSelectionWidget : MonoBehaviour, LanguageSelectionWidget
    {
        [SerializeField] private Language[] languages;
        /// <summary>
        /// Needs at least as many entries as there are languages, because SelectLanguage fills one
        /// button per language.
        /// </summary>
        [SerializeField] private LanguageButton[] buttons;
        [SerializeField] private LayoutElement itemHolder;
        [SerializeField] private Button expandButton;
        [SerializeField] private Button collapseButton;
        [SerializeField] private Vector2 minSize;
        [SerializeField] private Vector2 maxSize;

        private Translator translator;
        private readonly Map<string, Language> languagesByCode = Map.Of<string, Language>();
        /// <summary>
        /// Holds the running size tween so that a new resize or a forced size can cancel it first.
        /// </summary>
        private readonly Disposer animationSubscription = new Disposer();

        public event Action<string> OnLanguageSelected;

        [Serializable]
        private class Language
        {
            /// <summary>
            /// SelectLanguage looks languages up by this code; tid is the translation id the
            /// translator turns into the button label.
            /// </summary>
            public string code;
            public Sprite flag;
            public string tid;
        }

        [Serializable]
        private class LanguageButton
        {
            public Button button;
            public Image flag;
            public TextMeshProUGUI language;
        }

        private void Awake()
        {
            expandButton.onClick.AddListener(() => Expand());
            collapseButton.onClick.AddListener(() => Collapse());   
        }
        
        private void OnEnable() {
            // Collapses without a tween, so the list always appears collapsed when it is
            // re-enabled.
            Collapse(instantaneous: true);
        }

        public virtual void Setup(Translator theTranslator)
        {
            translator = theTranslator;
            foreach (Language language in languages)
            {
                languagesByCode.Put(language.code, language);
            }
        }

        private void Expand()
        {
            MoveToSize(maxSize);
            expandButton.gameObject.SetActive(false);
            collapseButton.gameObject.SetActive(true);
        }

        private void Collapse(bool instantaneous = false)
        {
            if (instantaneous)
            {
                ForceSize(minSize);
            }
            else
            {
                MoveToSize(minSize);
            }
            
            expandButton.gameObject.SetActive(true);
            collapseButton.gameObject.SetActive(false);
        }

        public virtual void SelectLanguage(string selectedCode)
        {
            // For example, with languages en, es and fr and a selected fr, button 0 shows fr,
            // button 1 shows en and button 2 shows es; an unknown code puts the fallback on button
            // 0 instead.
            var selectedLanguageToSet = GetFallbackLanguageWhenSelectedNotAvailable(selectedCode);

            SetLanguageToButton(selectedLanguageToSet, 0);
            var otherLanguagesButtonIndex = 1;
            
            foreach (var language in languages)
            {
                if (language.code == selectedLanguageToSet)
                    continue;

                SetLanguageToButton(language.code, otherLanguagesButtonIndex);
                otherLanguagesButtonIndex++;
            }


            Collapse();
            
            // The event is raised without a null check, so a handler must be attached before the
            // first selection; it receives the code actually shown, which may be the fallback.
            OnLanguageSelected(selectedLanguageToSet);
        }

        private string GetFallbackLanguageWhenSelectedNotAvailable(string selectedCode)
        {
            var languageCodeToSet = selectedCode;
            // This is computed even when the selected code exists; First throws if the map is
            // empty, which happens when Setup has not run or no languages are serialized.
            var fallbackLanguageCode = languagesByCode.Keys().First();
            
            languagesByCode.Get(selectedCode).DoWhenAbsent(() => languageCodeToSet = fallbackLanguageCode);

            return languageCodeToSet;
        }
        
        private void SetLanguageToButton(string languageCode, int buttonIndex)
        {
            buttons[buttonIndex].flag.sprite = languagesByCode[languageCode].flag;
            buttons[buttonIndex].language.text = translator.Translate(languagesByCode[languageCode].tid);

            buttons[buttonIndex].button.onClick.RemoveAllListeners();
            // The listeners are replaced on each call, so a click reruns SelectLanguage with that
            // button's current language and reorders the list.
            buttons[buttonIndex].button.onClick.AddListener(() => SelectLanguage(languageCode));
        }

        private void ForceSize(Vector2 size)
        {
            animationSubscription.Dispose();
            SetSize(size);
        }

        private void SetSize(Vector2 size)
        {
            itemHolder.preferredWidth = size.x;
            itemHolder.preferredHeight = size.y;
        }
        
        private void MoveToSize(Vector2 size)
        {
            animationSubscription.Dispose();
            // The tween starts from the holder's current size, so a tween cut off midway continues
            // smoothly; it lasts 0.3 s with sine-out easing.
            var subscription = RxTween.Make(new Vector2(itemHolder.preferredWidth, itemHolder.preferredHeight), size, 0.3f, Easings.SineOut).Subscribe(v => SetSize(v));
            animationSubscription.Add(subscription);
        }
    }
}
