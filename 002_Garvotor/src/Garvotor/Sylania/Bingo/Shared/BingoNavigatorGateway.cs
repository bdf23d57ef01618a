using System;
using UniRx;

using Garvotor.Sylania.Bingo.Core;

namespace Garvotor.Sylania.Bingo.Shared
{
    /// <summary>
    /// Exit, told whether the card was won, returns an observable; PresentQuestionOf takes the category to show.
    /// </summary>
    public interface BingoNavigatorGateway
    {
        UniRx.IObservable<UniRx.Unit> Exit(bool won);

        void PresentQuestionOf(BingoCategory bingoCategory);
    }
}
