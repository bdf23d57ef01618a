/*
 * Classic mode board screen. It raises events for going back, resigning, roulette updates, board
 * creation and the roulette change button. Show draws the board from the player's profile, the
 * game state and whether surrender is allowed. Game creation, the initial and resume animations
 * and crown bar changes return observables, so presenters can run them in sequence. It also
 * exposes buttons and spotlight objects, toggles the back and resign buttons, and opens popups
 * that take callbacks.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface BoardView
    {
        event Action OnGoBackRequested;
        event Action OnResignRequested;
        event Action<RouletteWidgetPresenter> OnRouletteWidgetUpdated;
        event Action OnBoardScreenCreated;

        IObservable<Unit> ShowGameCreation();

        void Show(UserProfile myProfile, GameState gameState, bool canSurrender);

        IObservable<Unit> PlayInitialAnimation();

        void Hide();

        void UnlockCharacter(Category category);

        IObservable<Unit> SetCrownState(CrownBarState showCrownToCounter);
        void PlayCrownSlotAnimation();
        Button GetPlayButton();
        GameObject GetRandomButtonSpotlight();
        GameObject GetPlayButtonSpotlight();
        GameObject GetCharactersSpotlight();
        GameObject GetCrownsBarSpotlight();
        Button GetRandomButton();
        void SetBackButtonEnabled(bool value);
        void SetResignButtonEnabled(bool value);
        RouletteWidget GetRouletteWidget();
        void DoPlayTutorialClick();
        IObservable<Unit> PlayResumeAnimation();
        /// <summary>
        /// The caller passes both the resign action and the cancel action.
        /// </summary>
        void NavigateToResignTurn(Action resignTurn, Action cancelResignTurn);
        void ShowLimitReachedPopup(Action exit);
        void OpenRulesModal();
        /// <summary>
        /// The roulette customization members: a click event, the button's visibility and
        /// interactability, and building the board roulette from a Roulette.
        /// </summary>
        event Action OnChangeRouletteClicked;
        void ToggleCustomizableRouletteButton(bool enabled);
        void CreateRoulette(Roulette roulette);
        void SetCustomizableRouletteButtonInteractable(bool enabled);
    }
}
