/*
 * Bingo end-of-game popup. ShowReward and ShowLost display the outcome, and Hide and Close dismiss
 * it, with Close returning an observable. WonViewOpened and LostViewOpened carry the same argument
 * shapes as ShowBingoWon and ShowBingoLost on the card view: rewards or two scores, plus two
 * Actions.
 */
using System;
using UniRx;

using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public interface BingoFinishPopUp
    {
        #region Events
        event Action<BingoRewards, Action, Action> WonViewOpened;
        event Action<int, int, Action, Action> LostViewOpened;
        event Action TryAgainClicked;
        event Action ViewClosed;
        #endregion Events

        void ShowReward (BingoRewards reward);

        void ShowLost (int playerScore, int targetScore);

        void Hide();

        UniRx.IObservable<UniRx.Unit> Close();
    }
}
