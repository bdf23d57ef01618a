/*
 * Describes the tutorial screens: each Show call returns an observable of Unit, while HideOverlay
 * removes the overlay and returns nothing.
 */
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation
{
    public interface TutorialView
    {
        void HideOverlay();

        IObservable<Unit> ShowWelcome();

        IObservable<Unit> ShowClassicModeSelection();

        IObservable<Unit> ShowBattleModeSelection();

        IObservable<Unit> ShowBattleModeLobby();

        IObservable<Unit> ShowGameCreation();

        IObservable<Unit> ShowWinCharacters();

        IObservable<Unit> ShowCrownCharge();

        IObservable<Unit> ShowFullCrown();

        /// <summary>
        /// Is the only Show call that takes an argument, the ordinal of the correct answer.
        /// </summary>
        IObservable<Unit> ShowFreeHelp(AnswerOrdinal correctAnswer);

        IObservable<Unit> ShowUnlockedLevel();

        IObservable<Unit> ShowCollection();

        IObservable<Unit> ShowBoard();

        IObservable<Unit> ShowAnotherChance();
    }
}
