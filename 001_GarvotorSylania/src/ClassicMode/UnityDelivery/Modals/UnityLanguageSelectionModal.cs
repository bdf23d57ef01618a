/*
 * Unity modal that lists serialized language items and reports user actions through events. The
 * accept and close buttons raise OnAccept and OnClose, and clicking an item raises OnSelect with
 * that item's language code. A presenter drives the modal through SetSupportedLanguages,
 * SetSelectedLanguage, Open and Close. Opening and closing go through the popup display handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Presentation.Modals;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class UnityLanguageSelectionModal : MonoBehaviour, LanguageSelectionModal
    {
        [SerializeField]
#pragma warning disable 0649
        private PopupDisplayHandler popupDisplayHandler;
        [SerializeField]
        private LanguageItem[] languageItems;
        [SerializeField]
        private Button acceptButton;
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private ScrollRect scroll;
        private Map<string, LanguageItem> itemsByCode;
#pragma warning restore 0649

        public event Action<string> OnSelect;
        public event Action OnClose;
        public event Action OnAccept;

        private void Awake()
        {
            // The handler is set up before the object is deactivated below.
            popupDisplayHandler.Setup(gameObject);
            acceptButton.onClick.AddListener(() => OnAccept());
            closeButton.onClick.AddListener(() => OnClose());
            foreach (var item in languageItems) {
                // Each iteration gets its own foreach variable, so every handler reports the code
                // of its own item.
                item.OnSelected += () => OnSelect(item.LanguageCode());
            }
            // The modal starts hidden after Awake. Open brings it up through the popup handler.
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // In a ScrollRect, a vertical normalized position of 1 is the top, so the list is
            // scrolled back to the top each time the modal is enabled.
            scroll.verticalNormalizedPosition = 1;
        }

        public virtual void Open()
        {
            popupDisplayHandler.Open(string.Empty).Subscribe();
        }

        public virtual void Close()
        {
            popupDisplayHandler.Close("close").Subscribe();
        }

        public virtual void SetSupportedLanguages(Dictionary<string, string> supportedLanguages)
        {
            foreach (var languageItem in languageItems) {
                // Only items whose code is a key in the dictionary are shown, and the dictionary
                // value becomes the item's display name. For example, {"en": "English"} shows the
                // "en" item labelled English and hides all others.
                if (supportedLanguages.Keys.Contains(languageItem.LanguageCode())) {
                    languageItem.SetLanguageName(supportedLanguages[languageItem.LanguageCode()]);
                    languageItem.Show();
                }
                else {
                    languageItem.Hide();
                }
            }
        }

        public virtual void SetSelectedLanguage(string languageCode)
        {
            foreach (var languageItem in languageItems) {
                // Clearing every item first leaves exactly the requested item marked as selected.
                languageItem.Unselect();
            }
            GetLanguageItem(languageCode).Select();
        }

        private LanguageItem GetLanguageItem(string code)
        {
            // The code lookup is built lazily, on the first call, from the serialized items.
            if (itemsByCode == null) {
                itemsByCode = Map.Empty<string, LanguageItem>();
                foreach (var languageItem in languageItems) {
                    itemsByCode.Put(languageItem.LanguageCode(), languageItem);
                }
            }

            return itemsByCode[code];
        }
    }
}
