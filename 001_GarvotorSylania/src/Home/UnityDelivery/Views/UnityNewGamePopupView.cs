/*
 * A MonoBehaviour implementing NewGamePopupView: its buttons are wired once in Awake, and each
 * click becomes one of its events. DoClassicGameTutorialClick sets a one-shot flag before clicking
 * the classic button, so that click raises OnClassicModeClickedDuringTutorial instead of
 * OnClassicModeClicked.
 */
using System;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Home.Presentation;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.UnityDelivery.Views
{
    /// <summary>
    /// The popup to start a game: classic, streaks or battle (the battle button is its own widget),
    /// and a close button.
    /// </summary>
    public class UnityNewGamePopupView : MonoBehaviour, NewGamePopupView
    {
        [SerializeField] private Button classicModeButton;
        [SerializeField] private GameObject classicModeHighlight;
        [SerializeField] private Button streakModeButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private UnityBattleButtonWidget battleButtonWidget;

        /// <summary>
        /// Cleared by the next ClassicModeClicked, so it affects only the click
        /// DoClassicGameTutorialClick makes.
        /// </summary>
        private bool duringTutorial;

        public event Action OnClassicModeClicked = delegate { };
        public event Action OnClassicModeClickedDuringTutorial = delegate { };
        public event Action OnStreakModeClicked = delegate { };
        public event Action OnClosePopup = delegate { };

        private void Awake()
        {
            // Awake runs once per component, so these listeners are added a single time; the
            // battle button is not wired here.
            classicModeButton.onClick.AddListener(ClassicModeClicked);
            streakModeButton.onClick.AddListener(() => OnStreakModeClicked());
            closeButton.onClick.AddListener(() => OnClosePopup());
        }

        public IObservable<Unit> Show()
        {
            gameObject.SetActive(true);
            // The returned observable emits once and completes at once, so callers waiting on it
            // go on immediately.
            return Observable.ReturnUnit();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void DoClassicGameTutorialClick()
        {
            duringTutorial = true;
            classicModeButton.onClick.Invoke();
        }

        public void DoBattleModeTutorialClick()
        {
            // The true argument includes inactive children, so the widget's first Button is found
            // even while disabled; its onClick runs whatever the widget wired to it.
            battleButtonWidget.GetComponentInChildren<Button>(true).onClick.Invoke();
        }

        public void ToggleClassicModeButtonHighlight(bool highlighted)
        {
            classicModeHighlight.SetActive(highlighted);
        }

        public Button GetClassicModeButton()
        {
            return classicModeButton;
        }

        public Transform GetBattleModeButton()
        {
            return battleButtonWidget.transform;
        }

        public BattleButtonWidget GetBattleButtonWidgetView()
        {
            return battleButtonWidget;
        }

        private void ClassicModeClicked()
        {
            if (duringTutorial)
            {
                // Cleared before raising the event, so the next real tap raises
                // OnClassicModeClicked again.
                duringTutorial = false;
                OnClassicModeClickedDuringTutorial();
            }
            else
            {
                OnClassicModeClicked();
            }
        }
    }
}
