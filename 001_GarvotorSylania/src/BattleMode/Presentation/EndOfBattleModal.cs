/*
 * End-of-battle result modal. Load fills it from the battle progress and a flag for a checkmate
 * ending. After that, the crowns, play again, rewards and Elo rating parts are each shown or
 * hidden by their own calls.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public interface EndOfBattleModal
    {
        event Action<BattleGame> ViewOpened;
        event Action ViewClosed;
        event Action PlayAgainButtonClicked;
        event Action CloseButtonClicked;

        IObservable<Unit> Load(BattleProgress progress, bool isCheckmate);
        IObservable<Unit> Close();

        void ShowCrowns(int value);
        void HideCrowns();
        void HidePlayAgain();
        void HideRewardsContainer();
        void HideEloRating();
        void ShowEloRating(int battleGameEloDelta);
        void PlayAgain();
    }
}
