/*
 * Main battle screen. It reports these events: back, rules popup closed, lobby opened, view
 * closed, game resumed and question guessed. It exposes its timer, content, lobby and settings
 * widgets and the start button. It shows the out-of-chances, time-up and game-finished messages.
 * The lobby, battle start and rules modal return observables that presenters can wait on; the
 * other navigation calls return nothing.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Presentation.Widget;
using Garvotor.Sylania.BattleMode.UnityDelivery.BattleContent;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using System;
using UniRx;
using UnityEngine.UI;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public interface BattleModeView
    {
        event Action OnBackButtonClicked;
        event Action OnRulesPopupClose;
        event Action LobbyOpened;
        event Action ViewClosed;

        event Action<BattleGame> GameResumed;

        void ShowPlayersInfo(BattleProgress progress);
        void ShowIdle();
        void ShowPhrase(string phrase);
        BattleTimerWidget GetTimerWidget();
        UnityBattleContentWidget GetBattleContentWidget();
        void ShowNoMoreChancesMessage();
        void ShowTimeUpMessage();
        void ShowGameFinishedMessage();
        BattleLobbyWidget GetLobbyWidget();
        IObservable<Unit> ShowLobby();
        IObservable<Unit> ShowBattleStart();
        GameSettingsWidget GetGameSettingsWidget();
        Button GetStartButton();
        void DoPlayTutorialClick();
        event Action<BattleGame, Category, int> QuestionGuessed;
        void NavigateToCategoryModal(BattleGame battle, Category category);
        void NavigateToHome();
        void NavigateToEndOfBattleModal(BattleGame battleGame);
        IObservable<Unit> NavigateToRulesModal();
    }
}
