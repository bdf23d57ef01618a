/*
 * Drives one bingo game by reacting to the view's events. A new game generates a card, stores it
 * in the shared card field and shows it. Clicking an available tile records selectedPosition, ends
 * the live subscriptions and opens a question for that tile's category. When the view resumes
 * after the answer, the tile is marked on the card. The feedback animations then play one after
 * another, and AnalyzeResult decides whether to keep playing, collect a reward or show the loss.
 * Nearly every method reads card, so a card must have been generated before any tile, start, back
 * or resign event arrives.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Actions;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public class BingoCardPresenter
    {
        readonly BingoCardView view;
        readonly GenerateCard generateCard;
        readonly RequestInterstitial requestInterstitial;
        readonly ShowInterstitial showInterstitial;
        readonly CollectReward collectReward;
        readonly RulesWereShown rulesWereShown;
        readonly RulesMarkAsShown rulesMarkAsShown;
        readonly BingoLogger bingoLogger;

        /// <summary>
        /// Collects the answer animation chains and the per-turn line subscriptions so that Dispose
        /// can end them together. Dispose runs on tile click, on view hidden and on play again.
        /// </summary>
        readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Written only by a tile click. The resume handlers read it later to know which tile the
        /// answer belongs to.
        /// </summary>
        TilePosition selectedPosition;
        BingoCard card;

        /// <summary>
        /// Gathers the feedback animations for every line completed by one answer. It also counts
        /// those lines so the bonus popup can show the right number.
        /// </summary>
        class PendingLinesFeedbacks
        {
            /// <summary>
            /// Seeded with a single-unit observable, so the merged stream is never empty even when
            /// no line was completed.
            /// </summary>
            IObservable<Unit> feedbacks = Observable.ReturnUnit();
            public int LineCount { get; private set; }

            public void Add(IObservable<Unit> feedbackToExecute)
            {
                feedbacks = Observable.Merge(feedbacks, feedbackToExecute);
                LineCount++;
            }

            public IObservable<Unit> Get()
            {
                // The returned observable emits once, after every merged feedback has finished, so
                // the next step waits for all line animations. With no lines added it emits right
                // away from the seed.
                return feedbacks.LastOrDefault();
            }
        }

        public BingoCardPresenter(BingoCardView view, GenerateCard generateCard, RequestInterstitial requestInterstitial, ShowInterstitial showInterstitial, CollectReward collectReward, RulesWereShown rulesWereShown, RulesMarkAsShown rulesMarkAsShown, BingoLogger bingoLogger)
        {
            this.view = view;
            this.generateCard = generateCard;
            this.requestInterstitial = requestInterstitial;
            this.showInterstitial = showInterstitial;
            this.collectReward = collectReward;
            this.rulesWereShown = rulesWereShown;
            this.rulesMarkAsShown = rulesMarkAsShown;
            this.bingoLogger = bingoLogger;

            // The view reports column then row; the handler wraps them into a TilePosition.
            view.OnTileClicked += (column, row) => OnTileClicked(new TilePosition(column, row));
            view.OnNewGame += PresentNewGame;
            view.OnStartGame += StartGame;
            view.OnViewHidden += Dispose;
            view.OnResumeAfterCorrectAnswer += ResumeAfterCorrectAnswer;
            view.OnResumeAfterIncorrectAnswer += ResumeAfterIncorrectAnswer;
            view.OnBackButtonClicked += OnBackButtonClicked;
            view.OnRulesButtonClicked += OnRulesButtonClicked;
            view.OnGameResigned += ResignGame;
        }

        /// <summary>
        /// The subscription below is not added to subscriptions, so the Dispose call in PlayAgain
        /// does not cancel a game that is still being presented.
        /// </summary>
        private void PresentNewGame()
        {
            // SetCard must come first because every later step reads card. SetScore runs on
            // completion, so score labels appear only after the card is shown and the rules check
            // has run.
            generateCard
                .Execute()
                .Do(SetCard)
                .Do(_ => requestInterstitial.Execute())
                .Select(TransformToViewModel)
                .Do(view.ShowNewCard)
                .Do(_ => OpenRulesOnFirstTime())
                .DoOnCompleted(SetScore)
                .Do(_ => LogMainNavigationEvent())
                .Subscribe();
        }

        void StartGame()
        {
            UpdateCategoryPicker();
            LogStartGameEvent();
        }

        void UpdateCategoryPicker()
        {
            view.SetAvailableCategories(card.GetAvailableCategories());
            // Spins only when the card has a current category; an empty Maybe leaves the picker
            // where it is.
            card.CurrentCategory.Do(view.SpinToCategory);
        }

        private void ResumeAfterCorrectAnswer()
        {
            // Both line subscriptions are made before the tile is marked, so line completions the
            // card reports while marking this tile are captured for feedback and logging.
            var pendingLines = SubscribeLineFeedbacks();
            SubscribeLinesLogsEvents();
            var result = card.MarkTileAsCorrect(selectedPosition);

            LogAnswerQuestionEvent();

            BingoTile answeredTile = card.GetGrid()[selectedPosition.Column][selectedPosition.Row];
            // For example, a base tile score of 10 on a tile with multiplier 3 shows 30.
            int tileScore = card.GetTileScore() * answeredTile.Multiplier;

            // The steps run in order: correct animation, tile score, all line animations, then the
            // line bonus and the score update. The result is analyzed only when the whole chain
            // completes, so the next turn cannot start before the animations end.
            view.ShowAsCorrect(selectedPosition)
                .SelectMany(_ => view.ShowTileScoreFeedback(selectedPosition, tileScore))
                .SelectMany(_ => ShowLinesFeedbacks(pendingLines))
                .SelectMany(_ => ShowLineBonusIfLinesAreReached(pendingLines.LineCount))
                .SelectMany(_ => this.UpdateScore())
                .DoOnCompleted(() => AnalyzeResult(result))
                .Subscribe()
                .AddTo(subscriptions);
        }

        void ResumeAfterIncorrectAnswer()
        {
            // The tile is marked before any animation, so the card's state and result are settled
            // while the interstitial plays.
            var result = card.MarkTileAsIncorrect(selectedPosition);
            LogAnswerQuestionEvent();

            // The interstitial shows first. Another one is requested after it, and the incorrect
            // animation runs only once the interstitial emits.
            showInterstitial.Execute()
                .Do(_ => requestInterstitial.Execute())
                .SelectMany(_ => view.ShowAsIncorrect(selectedPosition))
                .DoOnCompleted(() => AnalyzeResult(result))
                .Subscribe()
                .AddTo(subscriptions);
        }

        static IObservable<Unit> ShowLinesFeedbacks(PendingLinesFeedbacks pendingLinesFeedBacks)
        {
            return pendingLinesFeedBacks.Get();
        }

        IObservable<Unit> ShowLineBonusIfLinesAreReached(int linesCount)
        {
            // No popup when no line was completed. Two lines at once, for example, show a bonus of
            // 2 with the card's line score.
            return linesCount == 0 ? Observable.ReturnUnit() : view.ShowLineBonus(linesCount, card.GetLineScore());
        }

        /// <summary>
        /// Result values other than these three fall through with no action.
        /// </summary>
        void AnalyzeResult(BingoResult result)
        {
            switch (result)
            {
                case BingoResult.InProgress:
                    UpdateCategoryPicker();
                    break;
                case BingoResult.Win:
                    OnTargetScoreReached();
                    break;
                case BingoResult.Lose:
                    OnGameLost();
                    break;
            }
        }

        /// <summary>
        /// Each completed row, column or diagonal adds its view animation to the returned
        /// collector.
        /// </summary>
        PendingLinesFeedbacks SubscribeLineFeedbacks()
        {
            var feedbacks = new PendingLinesFeedbacks();
            card.OnRowCompleted
                .Subscribe(row => feedbacks.Add(view.ShowRowFeedback(row)))
                .AddTo(subscriptions);

            card.OnColumnCompleted
                .Subscribe(column => feedbacks.Add(view.ShowColumnFeedback(column)))
                .AddTo(subscriptions);

            card.OnIdentityDiagonalCompleted
                .Subscribe(_ => feedbacks.Add(view.ShowIdentityDiagonalFeedback()))
                .AddTo(subscriptions);

            card.OnInverseDiagonalCompleted
                .Subscribe(_ => feedbacks.Add(view.ShowInverseDiagonalFeedback()))
                .AddTo(subscriptions);
            return feedbacks;
        }

        /// <summary>
        /// These are subscribed again on every correct answer. Tying them to subscriptions lets the
        /// next Dispose end them, so logs do not repeat across turns.
        /// </summary>
        private void SubscribeLinesLogsEvents()
        {
            card.OnRowCompleted
                .Subscribe(_ => LogLineEvent(BingoLoggerLineType.Row))
                .AddTo(subscriptions);
            card.OnColumnCompleted
                .Subscribe(_ => LogLineEvent(BingoLoggerLineType.Column))
                .AddTo(subscriptions);
            card.OnInverseDiagonalCompleted
                .Subscribe(_ => LogLineEvent(BingoLoggerLineType.DiagonalInverse))
                .AddTo(subscriptions);
            card.OnIdentityDiagonalCompleted
                .Subscribe(_ => LogLineEvent(BingoLoggerLineType.DiagonalIndentity))
                .AddTo(subscriptions);
        }

        void SetScore()
        {
            view.SetScore(card.GetCurrentScore(), card.GetObjectiveScore());
        }

        IObservable<Unit> UpdateScore()
        {
            return view.UpdateScore(card.GetCurrentScore());
        }

        void SetCard(BingoCard newCard)
        {
            card = newCard;
        }

        /// <summary>
        /// The win popup is shown only once the reward request emits its rewards.
        /// </summary>
        void OnTargetScoreReached()
        {
            collectReward.Execute()
                .Subscribe(ShowBingoWon)
                .AddTo(subscriptions);
        }

        void ShowBingoWon(BingoRewards rewards)
        {
            view.ShowBingoWon(rewards, PlayAgain, () => view.ExitGame(true));
            LogFinishGameEvent(BingoLoggerGameResult.Win, rewards.Rewards);
        }

        void OnGameLost()
        {
            view.ShowBingoLost(card.GetCurrentScore(), card.GetObjectiveScore(), PlayAgain, () => view.ExitGame(false));
            LogFinishGameEvent(BingoLoggerGameResult.Lost, new List<BingoCurrencyAmount>());
        }

        void OnBackButtonClicked()
        {
            view.NavigateToResignPopup();
            LogBackButtonClickedEvent();
        }

        /// <summary>
        /// Ends the current subscriptions before generating the new card, so no animation or line
        /// subscription from the finished game keeps running.
        /// </summary>
        void PlayAgain()
        {
            Dispose();
            PresentNewGame();
        }

        void ResignGame()
        {
            view.ExitGame(false);
            LogResignGameEvent();
        }

        void OnRulesButtonClicked()
        {
            OpenRules();
        }

        void OpenRulesOnFirstTime()
        {
            // The rules popup opens by itself only once. The flag is set right after showing it,
            // so later games skip it.
            if (RulesWereNotShown())
            {
                OpenRules();
                MarkRulesAsShown();
            }
        }

        bool RulesWereNotShown()
        {
            return !rulesWereShown.Execute();
        }

        void MarkRulesAsShown()
        {
            rulesMarkAsShown.Execute();
        }

        void OpenRules()
        {
            view.ShowRulesPopup();
        }

        void OnTileClicked(TilePosition position)
        {
            // Clicks on tiles the card reports as unavailable are ignored and keep the previous
            // selection.
            if (!card.IsTileAvailable(position)) return;

            SelectTile(position);
            BingoCategory selectedCategory = card.GetCategory(position);
            // The subscriptions are ended before leaving for the question; the resume handlers
            // create fresh ones on return.
            Dispose();
            view.NavigateToQuestion(selectedCategory);
        }

        void SelectTile(TilePosition position)
        {
            selectedPosition = position;
        }

        void Dispose()
        {
            subscriptions.Dispose();
        }

        void LogMainNavigationEvent()
        {
            bingoLogger.LogMainNavigationEvent(card.GetObjectiveScore());
        }

        void LogStartGameEvent()
        {
            bingoLogger.LogStartGameEvent(card.GetObjectiveScore());
        }

        void LogBackButtonClickedEvent()
        {
            bingoLogger.LogBackButtonClickedEvent(card.GetObjectiveScore());
        }

        void LogResignGameEvent()
        {
            bingoLogger.LogExistGameEvent(card.GetObjectiveScore(), card.GetCurrentScore(), card.GetCorrectAnswers(), card.GetCompletedLines());
        }

        void LogAnswerQuestionEvent()
        {
            // Logs only when the card has a last answered tile; an empty Maybe logs nothing.
            card.GetLastAnswered()
                .Do(answered => bingoLogger.LogAnswerQuestionEvent(answered, card.GetObjectiveScore()));
        }

        void LogFinishGameEvent(BingoLoggerGameResult result, List<BingoCurrencyAmount> rewards)
        {
            bingoLogger.LogFinishGameEvent(result, card.GetCurrentScore(), card.GetObjectiveScore(), card.GetCorrectAnswers(), card.GetCompletedLines(), rewards);
        }

        void LogLineEvent(BingoLoggerLineType lineType)
        {
            bingoLogger.LogLineGameEvent(card.GetObjectiveScore(), card.GetLineScore(), lineType);
        }

        static CardViewModel TransformToViewModel(BingoCard bingoCard)
        {
            // The grid is indexed [column][row], so each inner list here is one column of tile
            // models.
            List<List<TileViewModel>> columns = bingoCard.GetGrid()
                .Select(ToTileViewModelColumn)
                .ToList();

            return new CardViewModel(columns, bingoCard.CurrentCategory);
        }

        static List<TileViewModel> ToTileViewModelColumn(List<BingoTile> column)
        {
            return column.Select(ToTileViewModel).ToList();
        }

        static TileViewModel ToTileViewModel(BingoTile tile)
        {
            return new TileViewModel(tile);
        }
    }
}
