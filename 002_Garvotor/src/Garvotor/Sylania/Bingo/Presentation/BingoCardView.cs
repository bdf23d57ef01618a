/*
 * Bingo card screen contract. User actions flow out through plain C# events: new game, start, tile
 * click, back, rules, resign, resume after a right or wrong answer, and view hidden. The caller
 * drives the card through method calls. Marking a tile, showing row, column or diagonal feedback,
 * updating the score, and showing line bonus or tile score all return IObservable<Unit>, which a
 * caller can wait on before the next step. Calls such as ShowNewCard, SetScore and SpinToCategory
 * return void.
 */
using System;
using UniRx;

using Garvotor.Sylania.Bingo.Core;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public interface BingoCardView
    {
        #region Events
        event Action OnNewGame;
        event Action OnStartGame;
        event Action OnViewHidden;
        event Action OnResumeAfterCorrectAnswer;
        event Action OnResumeAfterIncorrectAnswer;
        /// <summary>
        /// Carries two ints identifying the clicked tile, whereas the feedback methods below take a
        /// TilePosition.
        /// </summary>
        event Action<int, int> OnTileClicked;
        event Action OnBackButtonClicked;
        event Action OnRulesButtonClicked;
        event Action OnGameResigned;
        #endregion Events

        void ShowNewCard (CardViewModel card);

        void SetScore (int currentScore, int objectiveScore);

        /// <summary>
        /// Unlike SetScore, this is given only the new current score, and it returns an observable.
        /// </summary>
        UniRx.IObservable<UniRx.Unit> UpdateScore(int currentScore);

        void NavigateToQuestion (BingoCategory category);

        UniRx.IObservable<UniRx.Unit> ShowAsCorrect(TilePosition position);

        UniRx.IObservable<UniRx.Unit> ShowAsIncorrect(TilePosition position);

        void SetAvailableCategories (System.Collections.Generic.IEnumerable<BingoCategory> categories);

        void SpinToCategory (BingoCategory category);

        void ExitGame (bool won);

        /// <summary>
        /// Both result popups take an onRetry and an onClose Action for the player's choice.
        /// </summary>
        void ShowBingoWon (BingoRewards reward, Action onRetry, Action onClose);

        void ShowBingoLost (int playerScore, int targetScore, Action onRetry, Action onClose);

        void ShowRulesPopup ();

        UniRx.IObservable<UniRx.Unit> ShowRowFeedback(int row);
        UniRx.IObservable<UniRx.Unit> ShowColumnFeedback(int column);
        UniRx.IObservable<UniRx.Unit> ShowIdentityDiagonalFeedback();
        UniRx.IObservable<UniRx.Unit> ShowInverseDiagonalFeedback();

        void NavigateToResignPopup();

        UniRx.IObservable<UniRx.Unit> ShowLineBonus(int lines, int lineScore);

        UniRx.IObservable<UniRx.Unit> ShowTileScoreFeedback(TilePosition tilePosition, int i);
    }
}
