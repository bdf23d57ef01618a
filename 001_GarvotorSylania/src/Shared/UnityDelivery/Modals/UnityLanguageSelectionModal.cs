/*
 * A language picker popup. Inspector-configured language items raise OnSelect with their code, and
 * the accept and close buttons raise OnAccept and OnClose. The owner drives the visible list and
 * the selection through SetSupportedLanguages and SetSelectedLanguage. Awake wires these handlers
 * and then deactivates the object, so Open relies on popupDisplayHandler to show it again.
 * OnEnable returns the scroll to the top each time the popup appears.
 */
using System;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Presentation.Modals;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Modals
{
    public class UnityLanguageSelectionModal : MonoBehaviour, LanguageSelectionModal
    {
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private LanguageItem[] languageItems;
        [SerializeField] private Button acceptButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private ScrollRect scroll;
        
        public event Action<string> OnSelect;
        
        public event Action OnClose;

        public event Action OnAccept;

        private Map<string, LanguageItem> itemsByCode;

        private void Awake()
        {
            popupDisplayHandler.Setup(gameObject);
            acceptButton.onClick.AddListener(() => OnAccept());
            closeButton.onClick.AddListener(() => OnClose());
            foreach (var item in languageItems)
            {
                // foreach gives each iteration its own item variable, so each handler reports the
                // code of its own item.
                item.OnSelected += () => OnSelect(item.LanguageCode());
            }
            gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            // A vertical normalized position of 1 is the top of the scroll content.
            scroll.verticalNormalizedPosition = 1;
        }

        public virtual void Open()
        {
            popupDisplayHandler.Open(String.Empty).Subscribe();
        }
        
        public virtual void Close()
        {
            popupDisplayHandler.Close("close").Subscribe();;
        }

        /// <summary>
        /// Items whose code is a key get that key's display name and are shown; all others are
        /// hidden. For example, {"es": name} leaves only the "es" item visible.
        /// </summary>
        public virtual void SetSupportedLanguages(System.Collections.Generic.Dictionary<string, string> supportedLanguages)
        {
            foreach (var item in languageItems)
            {
                if (System.Linq.Enumerable.Contains(supportedLanguages.Keys, item.LanguageCode()))
                {
                    item.SetLanguageName(supportedLanguages[item.LanguageCode()]);
                    item.Show();
                }
                else
                {
                    item.Hide();
                }
            }
        }

        /// <summary>
        /// All items are unselected before one is selected, so at most one stays marked.
        /// </summary>
        public virtual void SetSelectedLanguage(string languageCode)
        {
            foreach (var language in languageItems)
            {
                language.Unselect();
            }

            GetLanguageItem(languageCode).Select();
        }

        /// <summary>
        /// Builds the code-to-item map lazily on the first lookup from languageItems, which does
        /// not change here afterwards.
        /// </summary>
        private LanguageItem GetLanguageItem(string code)
        {
            if (itemsByCode == null)
            {
                itemsByCode = Map.Empty<string, LanguageItem>();
                foreach (var item in languageItems)
                {
                    itemsByCode.Put(item.LanguageCode(), item);
                }
            }

            return itemsByCode[code];
        }
    }
}
