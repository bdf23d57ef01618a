/*
 * Drives the on-screen bingo card, whose rows, columns and diagonals are LineSize (5) tiles long.
 * It builds tile objects from a card view model, turns clicks into events, and runs the score,
 * line and category animations as UniRx observables. Awake hands the view to
 * BingoPresenterProvider and fetches a navigator, which handles exits, popups, questions and
 * flying score messages. Showing goes through Show with a bundle: Show resets the card, then the
 * bundle makes the view raise its new-game or resume event. Tiles are looked up by sibling index
 * under card, so the creation order in CreateNewCard and the index formula in GetTile must stay in
 * step.
 */
using Utils;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Infrastructure;
using Garvotor.Sylania.Bingo.Presentation;
using Garvotor.Sylania.Bingo.Presentation.Navigators;
using Garvotor.Sylania.Bingo.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.UnityDelivery.Widgets;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class UnityBingoCardView : MonoBehaviour, BingoCardView, Hideable, Showable<UnityBingoCardView>
    {
        /// <summary>
        /// These events start with an empty handler, so they can be raised before anything
        /// subscribes.
        /// </summary>
        public event Action OnNewGame = delegate { };
        public event Action OnStartGame = delegate { };
        public event Action OnViewHidden = delegate { };
        public event Action OnResumeAfterCorrectAnswer = delegate { };
        public event Action OnResumeAfterIncorrectAnswer = delegate { };
        public event Action<int, int> OnTileClicked = delegate { };
        public event Action OnRulesButtonClicked = delegate { };
        public event Action OnGameResigned = delegate { };
        /// <summary>
        /// The number of tiles in each row, column and diagonal, and also the stride GetTile uses
        /// to turn a position into a child index.
        /// </summary>
        private const int LineSize = 5;
        /// <summary>
        /// The trigger is hashed once here rather than looked up by its string on every
        /// ShowLineBonus.
        /// </summary>
        private static readonly int LineFeedback = Animator.StringToHash("lineFeedback");
        /// <summary>
        /// Holds the category spin and background tween subscriptions; OnDisable disposes them when
        /// the view is hidden.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();

        [SerializeField]
        private Transform card;
        [SerializeField]
        private UnityBingoTileView tileTemplate;
        [SerializeField]
        private Button back;
        [SerializeField]
        private TextMeshProUGUI scoreLabel;
        [SerializeField]
        private TextMeshProUGUI objectiveScoreLabel;
        [SerializeField]
        private UnityCategoryPickerWidget categoryPickerWidget;
        [SerializeField]
        private Image cardBackground;
        [SerializeField]
        private Color cardBackgroundSelectionColor;
        [SerializeField]
        private Button rulesButton;
        [SerializeField]
        private Button startGameButton;
        [SerializeField]
        private Animator lineFeedbackAnimator;
        [SerializeField]
        private TextMeshProUGUI lineFeedbackLabel;

        private Color cardBackgroundDefaultColor;
        private BingoNavigator navigator;

        public event Action OnBackButtonClicked;

        private void Awake()
        {
            // Show restores this colour, which undoes the tween applied by OnCategorySpinFinish.
            cardBackgroundDefaultColor = cardBackground.color;
            BingoPresenterProvider.ProvideCardPresenter(this, LineSize);
            navigator = BingoServiceProvider.ProvideBingoNavigator();
            back.onClick.AddListener(() => OnBackButtonClicked());
            // Reparenting to the parent's parent lifts the template one level up. Left inside
            // card, it would be destroyed by ClearCurrentCard and would shift GetTile's indices.
            tileTemplate.transform.SetParent(tileTemplate.transform.parent.parent);
            tileTemplate.gameObject.SetActive(false);
            lineFeedbackAnimator.gameObject.SetActive(true);
            rulesButton.onClick.AddListener(() => OnRulesButtonClicked());
            // The start button hides itself before raising OnStartGame, so repeated clicks can't
            // raise the event again; ShowNewCard shows the button again.
            startGameButton.onClick.AddListener(() =>
            {
                startGameButton.gameObject.SetActive(false);
                OnStartGame();
            });
        }

        private void OnDisable()
        {
            // Cancels a running spin or colour tween, so OnCategorySpinFinish doesn't act on a
            // hidden card.
            subscriptions.Dispose();
            OnViewHidden();
        }

        public IObservable<Unit> Show(ViewBundle<UnityBingoCardView> viewBundle)
        {
            // Tiles are made unclickable and the background returns to its default before the
            // bundle raises its event, so handlers start from a neutral card.
            DisableAllButtons();
            cardBackground.color = cardBackgroundDefaultColor;
            gameObject.SetActive(true);
            viewBundle.Apply(this);
            // Emits one Unit and completes at once, because showing the card is synchronous.
            return Observable.ReturnUnit();
        }

        public void PrepareForNewGame()
        {
            OnNewGame();
        }

        public void PrepareForResumingGameAfterCorrectAnswer()
        {
            OnResumeAfterCorrectAnswer();
        }

        public void PrepareForResumingGameAfterIncorrectAnswer()
        {
            OnResumeAfterIncorrectAnswer();
        }

        public void ShowNewCard(CardViewModel cardViewModel)
        {
            // Destroy takes effect at the end of the frame, so until then GetTiles also returns
            // the old tiles, and DisableAllButtons below disables them along with the new ones.
            ClearCurrentCard();
            CreateNewCard(cardViewModel.Tiles);
            DisableAllButtons();
            // Tiles are left disabled here; OnCategorySpinFinish later enables those that match
            // the picked category.
            startGameButton.gameObject.SetActive(true);
        }

        public void ExitGame(bool won)
        {
            // Subscribing starts the exit; nothing here waits for it to finish.
            navigator.ExitBingo(won).Subscribe();
        }

        public void ShowBingoWon(BingoRewards reward, Action onRetry, Action onClose)
        {
            navigator.ShowFinishBingoForWon(reward, onRetry, onClose);
        }

        public void ShowBingoLost(int playerScore, int targetScore, Action onRetry, Action onClose)
        {
            navigator.ShowFinishBingoForLost(playerScore, targetScore, onRetry, onClose);
        }

        public void ShowRulesPopup()
        {
            navigator.ShowRulesPopup();
        }

        public IObservable<Unit> ShowRowFeedback(int row)
        {
            return TriggerLineAnimation(GetRowTiles(row));
        }

        public IObservable<Unit> ShowColumnFeedback(int column)
        {
            return TriggerLineAnimation(GetColumnTiles(column));
        }

        public IObservable<Unit> ShowIdentityDiagonalFeedback()
        {
            return TriggerLineAnimation(GetIdentityDiagonalTiles());
        }

        public IObservable<Unit> ShowInverseDiagonalFeedback()
        {
            return TriggerLineAnimation(GetInverseDiagonalTiles());
        }

        private IObservable<Unit> TriggerLineAnimation(IEnumerable<UnityBingoTileView> tiles)
        {
            // SelectMany delays enumerating the lazy tile sequence until subscription. Aggregate
            // wraps the seed in one 0.05 s Delay per tile, so tile k (counting from 0) fires at
            // (k+1)*0.05 s. For five tiles that is 0.05 to 0.25 s, and after the 1 s tail delay
            // the single Unit arrives at about 1.25 s.
            return Observable.ReturnUnit()
                .SelectMany(_ => tiles.Aggregate(Observable.ReturnUnit(), (accum, tile) =>
                {
                    return accum.Delay(TimeSpan.FromSeconds(0.05f)).Do(__ => tile.TriggerLineAnimation());
                })).Delay(TimeSpan.FromSeconds(1f))
                   .AsUnitObservable();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetScore(int currentScore, int targetScore)
        {
            SetCurrentScore(currentScore);
            SetTargetScore(targetScore);
        }

        public IObservable<Unit> UpdateScore(int currentScore)
        {
            // scoreLabel must carry a ScaleTweener. DoOnSubscribe writes the new number when the
            // tween starts, and Last keeps only the tween's final emission, so one Unit arrives
            // when the scale animation ends.
            return scoreLabel.GetComponent<ScaleTweener>().Play()
                .DoOnSubscribe(() => SetCurrentScore(currentScore))
                .Last()
                .AsUnitObservable();
        }

        private void SetCurrentScore(int value)
        {
            scoreLabel.text = value.ToString();
        }

        private void SetTargetScore(int value)
        {
            objectiveScoreLabel.text = value.ToString();
        }

        public void NavigateToQuestion(BingoCategory category)
        {
            navigator.NavigateToQuestion(category);
        }

        public void NavigateToResignPopup()
        {
            // Passes the delegate OnGameResigned holds at this moment; handlers added after this
            // call are not included.
            navigator.NavigateToResignPopup(OnGameResigned);
        }

        public IObservable<Unit> ShowLineBonus(int lines, int lineScore)
        {
            // Multiplication binds before the string concatenation, so 2 lines at 50 points show
            // "+100". The label is set and the trigger fired on subscription, and the Unit follows
            // 1 s later.
            return Observable.ReturnUnit()
                .Do(_ => lineFeedbackLabel.text = "+" + lines * lineScore)
                .Do(_ => lineFeedbackAnimator.SetTrigger(LineFeedback))
                .Delay(TimeSpan.FromSeconds(1f));
        }

        public IObservable<Unit> ShowTileScoreFeedback(TilePosition position, int score)
        {
            // The tile's world position is the starting point of the flying score message.
            var tile = GetTile(position);
            var tilePosition = tile.transform.position;
            return navigator.ShowFlyingMessage(tilePosition, score);
        }

        public IObservable<Unit> ShowAsCorrect(TilePosition position)
        {
            return GetTile(position).ShowAsCorrect();
        }

        public IObservable<Unit> ShowAsIncorrect(TilePosition position)
        {
            return GetTile(position).ShowAsIncorrect();
        }

        public void SetAvailableCategories(IEnumerable<BingoCategory> categories)
        {
        }

        public void SpinToCategory(BingoCategory category)
        {
            // Added to subscriptions, so OnDisable cancels a spin that has not finished.
            categoryPickerWidget.SpinToCategory(category)
                .Subscribe(_ => OnCategorySpinFinish(category))
                .AddTo(subscriptions);
        }

        private void OnCategorySpinFinish(BingoCategory category)
        {
            // EnableIfCategoryIs runs on every tile, including inactive ones.
            GetTiles().ForEach(tile => tile.EnableIfCategoryIs(category));

            // Fades the background from its current colour to the selection colour over 0.4 s on a
            // sine in-out curve.
            RxTween.Make(cardBackground.color, cardBackgroundSelectionColor, 0.4f, Easings.SineInOut)
                .Subscribe(col => cardBackground.color = col)
                .AddTo(subscriptions);
        }

        private UnityBingoTileView GetTile(TilePosition position)
        {
            // Children are created column by column, so the index is Column*LineSize+Row; for
            // example, column 2, row 3 is child 13. This holds only while every column has
            // LineSize tiles.
            return card.GetChild(position.Column * LineSize + position.Row).GetComponent<UnityBingoTileView>();
        }

        private IEnumerable<UnityBingoTileView> GetRowTiles(int row)
        {
            for (var col = 0; col < LineSize; col++)
            {
                yield return GetTile(new TilePosition(col, row));
            }
        }

        private IEnumerable<UnityBingoTileView> GetColumnTiles(int column)
        {
            for (var row = 0; row < LineSize; row++)
            {
                yield return GetTile(new TilePosition(column, row));
            }
        }

        private IEnumerable<UnityBingoTileView> GetIdentityDiagonalTiles()
        {
            for (var i = 0; i < LineSize; i++)
            {
                yield return GetTile(new TilePosition(i, i));
            }
        }

        private IEnumerable<UnityBingoTileView> GetInverseDiagonalTiles()
        {
            for (var i = 0; i < LineSize; i++)
            {
                // Mirrors the first coordinate: i = 0 gives (4, 0) and i = 4 gives (0, 4).
                yield return GetTile(new TilePosition(LineSize - i - 1, i));
            }
        }

        /// <summary>
        /// Inactive tiles are included, so Show disables them while the card is still hidden; the
        /// hidden template is not returned, as Awake moved it out of the card.
        /// </summary>
        private IEnumerable<UnityBingoTileView> GetTiles()
        {
            return card.GetComponentsInChildren<UnityBingoTileView>(true);
        }

        private void ClearCurrentCard()
        {
            foreach (Transform child in card)
            {
                Destroy(child.gameObject);
            }
        }

        private void CreateNewCard(IList<List<TileViewModel>> columns)
        {
            // Outer entries are columns and inner entries are rows, the order GetTile relies on.
            for(var i = 0; i < columns.Count; i++)
            {
                CreateColumn(columns[i], i);
            }
        }

        private void CreateColumn(IList<TileViewModel> tiles, int columnIndex)
        {
            for(var i = 0; i < tiles.Count; i++)
            {
                CreateTile(tiles[i], columnIndex, i);
            }
        }

        private void CreateTile(TileViewModel tileViewModel, int columnIndex, int rowIndex)
        {
            // A clone copies the template's inactive state, hence the SetActive(true) below.
            var tile = Instantiate(tileTemplate, card);
            tile.gameObject.SetActive(true);
            // The lambda captures this method's parameters, so each tile reports its own column
            // and row.
            tile.GetComponentInChildren<Button>().onClick.AddListener(() => OnTileClicked(columnIndex, rowIndex));
            tile.Initialize(tileViewModel.Category);
            tile.SetMultiplier(tileViewModel.Multiplier);
        }

        private void DisableAllButtons()
        {
            GetTiles().ForEach(tile => tile.DisableClick());
        }

        public Type GetViewType()
        {
            return typeof(UnityBingoCardView);
        }
    }
}
