/*
 * Declares the new-game popup contract. Show returns an observable that a caller can wait on. Mode
 * choices arrive as events, with a separate classic-mode event for tutorial clicks.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Home.Presentation
{
    public interface NewGamePopupView
    {
        event Action OnClassicModeClicked;
        event Action OnClassicModeClickedDuringTutorial;
        event Action OnStreakModeClicked;
        event Action OnClosePopup;
        IObservable<Unit> Show();
        void Hide();
        void DoClassicGameTutorialClick();
        void DoBattleModeTutorialClick();
        void ToggleClassicModeButtonHighlight(bool highlighted);
        Button GetClassicModeButton();
        Transform GetBattleModeButton();
    }
}
