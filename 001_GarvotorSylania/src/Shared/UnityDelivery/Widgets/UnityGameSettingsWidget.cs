/*
 * Wires a settings corner's three buttons to events and lets the screen show or hide the whole
 * widget and the language button. The events start with empty handlers, so a click with no
 * subscriber does nothing rather than throwing. The button listeners are attached once in Awake,
 * and every handler added later is reached through them.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    /// <summary>
    /// The settings corner of a game screen: opening it, the rules and the game language.
    /// </summary>
    public class UnityGameSettingsWidget : MonoBehaviour, GameSettingsWidget
    {
        [SerializeField] private Button settingsButton;
        [SerializeField] private Button rulesButton;
        [SerializeField] private Button languageButton;
        [SerializeField] private TextMeshProUGUI languageText;

        /// <summary>
        /// The empty default delegates mean invoking these events never meets a null delegate, even
        /// before anyone subscribes.
        /// </summary>
        public event Action OnRules = () => { };
        public event Action OnSelectLanguage = () => { };
        public event Action SettingsOpened = () => { };

        private void Awake()
        {
            // The lambdas read the event when the click happens, not when Awake runs, so
            // subscribers added after Awake are still called.
            settingsButton.onClick.AddListener(() => SettingsOpened());
            rulesButton.onClick.AddListener(() => OnRules());
            languageButton.onClick.AddListener(() => OnSelectLanguage());
        }

        public void UpdateLanguage(string language)
        {
            languageText.text = language;
        }

        /// <summary>
        /// Shows or hides the whole button object, not just its interactable state.
        /// </summary>
        public void EnableLanguage()
        {
            languageButton.gameObject.SetActive(true);
        }

        public void DisableLanguage()
        {
            languageButton.gameObject.SetActive(false);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }
    }
}
