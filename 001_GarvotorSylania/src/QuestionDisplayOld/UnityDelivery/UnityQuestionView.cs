/*
 * Drives the on-screen question card: it fills the question, header and feedback widgets, plays
 * Animator transitions as observables and raises OnGuess, OnTimeUp and OnReportButtonClicked for
 * the presenter. The clock set up by FillQuestionData or UpdateTime is handed the shared
 * subscriptions disposer, which Hide, StopClock and DisposeSubscriptions release. Answer marking
 * and feedback go through the question widget and GuessFeedback. The rating step merges three
 * buttons, the Enter key and the back action into one choice. Image questions load a texture
 * scaled to fit the layout's original image size.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.QuestionDisplayOld.Presentation;
using Garvotor.Sylania.PowerUps.UnityDelivery.Views;
using Garvotor.Sylania.QuestionReports.UnityDelivery;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.VideoFx;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;
using Garvotor.Sylania.Utils;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using BannerPlacementId = Garvotor.Sylania.Ads.Core.Domain.BannerPlacementId;
using BannerShower = Garvotor.Sylania.Ads.UnityDelivery.BannerShower;
using QuestionReportQuestion = Garvotor.Sylania.QuestionReports.Core.Domain.Question;
using AnswerState = Garvotor.Sylania.Questions.Core.Domain.AnswerState;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.QuestionDisplayOld.UnityDelivery
{
    public class UnityQuestionView : MonoBehaviour, QuestionView, BannerShower, BackAble
    {
        [SerializeField] private Animator questionAnimator;
        [SerializeField] private Animator noMoreGoldAnimator;
        [SerializeField] private SimpleVfx skipVfx;
        [SerializeField] private QuestionCharacters characters;
        [SerializeField] private FeedbackWidget feedbackWidget;
        [SerializeField] private QuestionWidget questionWidget;
        [SerializeField] private HeaderWidget headerWidget;
        [SerializeField] private PowerUpsWidgetNavigator powerUpsWidgetNavigator;
        [SerializeField] private GameObject battleModeAssets;
        [SerializeField] private Button rateNeutralButton;
        [SerializeField] private Button rateNegativeButton;
        [SerializeField] private Button ratePositiveButton;
        [SerializeField] private Button reportButton;
        [SerializeField] private Button imageReportButton;
        [SerializeField] private GameObject firstOptionSpotlight;
        [SerializeField] private GameObject secondOptionSpotlight;
        [SerializeField] private GameObject thirdOptionSpotlight;
        [SerializeField] private GameObject fourthOptionSpotlight;
        [SerializeField] private RawImage image;
        [SerializeField] private TextMeshProUGUI oldImageText;
        [SerializeField] private Text imageText;
        [SerializeField] private GameObject imageContainer;
        /// <summary>
        /// Handed to the header widget's clock setup so those subscriptions can be released
        /// together by Hide, StopClock and DisposeSubscriptions.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        /// <summary>
        /// Backs ShouldShowBanner; as a ReactiveProperty it gives each new subscriber the current
        /// value and then every change.
        /// </summary>
        private readonly ReactiveProperty<bool> showBanner = new ReactiveProperty<bool>();
        /// <summary>
        /// Runs on the next Enter key press; OnRate arms it and Update resets it to a no-op after
        /// one use.
        /// </summary>
        private Action returnAction = () => { };

        public virtual event Action<AnswerOrdinal> OnGuess;
        public virtual event Action OnTimeUp;
        private IDisposable timeUpSubscription;
        public virtual event Action OnReportButtonClicked;
        /// <summary>
        /// Size of the image rect as laid out before any texture is loaded, used as the bounding
        /// box for every image question.
        /// </summary>
        private Vector2 originalImageSize;
        /// <summary>
        /// Texture created by ShowImageQuestion, kept so it can be destroyed before the next load
        /// or in ClearImage, since textures created in code are not freed by garbage collection
        /// alone.
        /// </summary>
        private Texture2D loadedTexture;


        private void Awake()
        {
            questionWidget.OnGuess += Guess;
            reportButton.onClick.AddListener(() => OnReportButtonClicked());
            imageReportButton.onClick.AddListener(() => OnReportButtonClicked());
            // Captured here, before any SetNativeSize call changes it, so scaling always measures
            // against the designed size.
            originalImageSize = image.rectTransform.sizeDelta;
            // The view starts inactive and waits for Show or ShowInitialQuestion.
            Hide();
        }


        public void Setup(SoundPlayer soundPlayer)
        {
            questionWidget.Setup(soundPlayer);
            feedbackWidget.Setup(soundPlayer);
            headerWidget.Setup(soundPlayer);
        }

        public virtual void Hide()
        {
            // Releases the subscriptions handed to the clock setup before the object is
            // deactivated and the banner is turned off.
            subscriptions.Dispose();
            gameObject.SetActive(false);
            feedbackWidget.HideFeedback();
            showBanner.Value = false;
        }

        public GameObject GetFirstAnswerSpotlight()
        {
            return firstOptionSpotlight;
        }

        public GameObject GetSecondAnswerSpotlight()
        {
            return secondOptionSpotlight;
        }

        public GameObject GetThirdAnswerSpotlight()
        {
            return thirdOptionSpotlight;
        }

        public GameObject GetFourthAnswerSpotlight()
        {
            return fourthOptionSpotlight;
        }

        public virtual void ToggleBanner(bool shouldShow)
        {
            showBanner.Value = shouldShow;
        }

        /// <summary>
        /// Each entry updates one answer button. A state other than Enabled, Disabled or Incorrect
        /// throws, so any new state needs a case here.
        /// </summary>
        public virtual void SetAnswersStates(Dictionary<AnswerOrdinal, AnswerState> answerStates)
        {
            foreach (var pair in answerStates)
                switch (pair.Value)
                {
                    case AnswerState.Enabled:
                        questionWidget.SetAnswerEnabled(pair.Key);
                        break;
                    case AnswerState.Disabled:
                        questionWidget.SetAnswerDisabled(pair.Key);
                        break;
                    case AnswerState.Incorrect:
                        questionWidget.SetAnswerIncorrect(pair.Key);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("state", pair.Value, null);
                }
        }

        public virtual void BombAnswers(BombedAnswers bombedAnswers)
        {
            // Marks both ordinals carried by BombedAnswers.
            questionWidget.SetBomb(bombedAnswers.First);
            questionWidget.SetBomb(bombedAnswers.Second);
        }

        public virtual void EnableBattleModeAssets(bool status = true)
        {
            battleModeAssets.SetActive(status);
        }

        public virtual void ShowBattleTimer(float remainingSeconds)
        {
            // The timer appears only in the last minute: 60 seconds shows it, while 60.5 or 61
            // hides it.
            if (remainingSeconds <= 60)
            {
                questionWidget.ShowBattleTimer(remainingSeconds);
            } else 
            {
                questionWidget.HideBattleTimer();
            }
        }

        public virtual void HideBattleTimer()
        {
            questionWidget.HideBattleTimer();
        }

        public virtual void EnableQuestionReport()
        {
            reportButton.gameObject.SetActive(true);
            imageReportButton.gameObject.SetActive(true);
        }

        public virtual void ShowStreakProgress(int currentStreak, int currentGoal)
        {
            headerWidget.SetProgressValue(currentStreak, currentGoal);
        }

        public virtual void ShowBattleScore(int playerScore, int opponentScore)
        {
            headerWidget.ShowBattleScore(playerScore, opponentScore);
        }

        public virtual void SetCategoryTitle(Category category)
        {
            headerWidget.SetCategoryTitle(category);
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            feedbackWidget.HideFeedback();
        }

        public virtual void ShowInitialQuestion()
        {
            Show();
            questionWidget.PlaySound();
            EnableEveryAnswer();
            // The clock starts only after the start animation has finished, so answering time
            // isn't spent during the intro; Subscribe is what begins the wait for completion.
            PlayStart()
                .DoOnCompleted(StartClock)
                .Subscribe();
        }

        public virtual IObservable<Unit> ShowWithFlip(bool useVfx = false)
        {
            // Nothing here subscribes: the answers are enabled and the clock started only once the
            // caller subscribes and the flip animation completes.
            return PlayFlip(useVfx)
                .DoOnCompleted(EnableEveryAnswer)
                .DoOnCompleted(StartClock);
        }

        public virtual void CloseAndResetDoubleGuessAnimation()
        {
            questionWidget.CloseDoubleGuessAnimation();
        }

        private void StartClock()
        {
            headerWidget.StartClock();
        }

        public virtual void FillQuestionData(Question question, int time, GameMode gameMode)
        {
            // The clock is given TimeUp as its callback and the shared disposer; StartClock is
            // called separately once an opening animation finishes.
            ShowCategory(question.Category, gameMode);

            questionWidget.SetQuestion(question.Statement, question.Answers, question.CorrectAnswer);
            headerWidget.SetupClock(time, TimeUp, subscriptions);
        }

        public virtual void HideCategory()
        {
            characters.HideAllCharacters();
        }

        private void ShowCategory(Category category, GameMode gameMode)
        {
            headerWidget.ShowCategory(category, gameMode);

            // In streaks mode the character ignores the category, although the header still
            // receives it. An empty Maybe shows nothing and leaves the current characters as they
            // are.
            var character = gameMode == GameMode.STREAKS
                ? characters.GetForStreaksMode()
                : characters.GetByCategory(category);

            character.Do(characters.ShowCharacter);
        }

        public virtual IObservable<Unit> ShowQuestionRateResumed(Question question, GameMode gameMode)
        {
            Show();
            ShowCategory(question.Category, gameMode);
            questionWidget.SetQuestion(question.Statement, question.Answers, question.CorrectAnswer);
            // Resumes straight at the rating step: the card is filled without setting up a clock,
            // and the rate animation's observable is returned.
            return PlayRate();
        }

        public virtual IObservable<QuestionRate> OnRate()
        {
            // Pressing Enter acts as a neutral rating, but only while that button is enabled;
            // Update clears this after one press.
            returnAction = () =>
            {
                if (rateNeutralButton.enabled)
                    rateNeutralButton.onClick.Invoke();
            };
            // First completes the sequence after the first click on any of the three buttons, so
            // each call emits one rating.
            return Observable.Merge(rateNeutralButton.OnClickAsObservable().Select(_=> QuestionRate.Neutral),
                ratePositiveButton.OnClickAsObservable().Select(_ => QuestionRate.Positive),
                rateNegativeButton.OnClickAsObservable().Select(_ => QuestionRate.Negative))
                .First();
        }

        public virtual void UpdateTime(int time)
        {
            // Sets the clock up again with the new time and starts it at once, unlike the first
            // setup, which waits for an animation.
            feedbackWidget.HideFeedback();
            headerWidget.SetupClock(time, TimeUp, subscriptions);
            headerWidget.StartClock();
        }

        public virtual IObservable<Unit> PlayExtraTime()
        {
            return headerWidget.PlayExtraTime();
        }

        public PowerUpsWidgetNavigator GetPowerUpsWidgetView()
        {
            return powerUpsWidgetNavigator;
        }

        public virtual IObservable<Unit> ShowCorrectFeedback(AnswerOrdinal correctAnswer)
        {
            questionWidget.SetAnswerCorrect(correctAnswer);
            return feedbackWidget.ShowCorrectFeedback(GuessFeedback.GetCorrect());
        }

        public virtual IObservable<Unit> ShowIncorrectFeedback(AnswerOrdinal correctAnswer, AnswerOrdinal guess)
        {
            questionWidget.SetAnswerCorrect(correctAnswer);
            // Both the right answer and the player's wrong guess are marked, so the two can be
            // told apart on screen.
            questionWidget.SetAnswerIncorrect(guess);
            return feedbackWidget.ShowIncorrectFeedback(GuessFeedback.GetIncorrect());
        }

        public virtual void ShowDoubleGuessAnimation()
        {
            questionWidget.ShowDoubleGuessAnimation();
        }

        public virtual IObservable<Unit> ShowAnotherGuessFeedback()
        {
            questionWidget.ShowWrongGuessAnimation();
            return feedbackWidget.ShowSecondChanceFeedback("TID_try_again");
        }

        public virtual IObservable<Unit> ShowTimeUpFeedback()
        {
            return feedbackWidget.ShowTimeUpFeedback("TID_time_up");
        }

        public virtual void StopClock()
        {
            headerWidget.StopClock();
            // Also disposes the shared subscriptions, the same as DisposeSubscriptions.
            DisposeSubscriptions();
        }

        public void DisposeSubscriptions()
        {
            subscriptions.Dispose();
        }

        public virtual void SetButtonsInteractable(bool interactable)
        {
            questionWidget.SetButtonsInteractable(interactable);
        }

        public virtual void ShowNotEnoughGold()
        {
            // Enabling the animator lets the trigger take effect even if the animator was
            // disabled.
            noMoreGoldAnimator.enabled = true;
            noMoreGoldAnimator.SetTrigger("nomoregold");
        }

        public virtual void NavigateToQuestionReport(Question question, string gameLanguage,
        Action onQuestionReported)
        {
            // The report popup gets the question's id, its category name, the game language and
            // the question type's metrics name, plus onQuestionReported passed through unchanged.
            var viewBundle = new QuestionReportViewBundle(
                new QuestionReportQuestion(
                    question.Id,
                    question.Category.ToString(),
                    gameLanguage,
                    question.QuestionType.GetMetricsName()
                ),
                onQuestionReported
            );
            // Subscribe starts the navigation; its result is not used.
            DependencyProvider.Get<Navigator>().NavigatePopUp<QuestionReportPopup>(viewBundle)
                .Subscribe();
        }

        public void ShowImageQuestion(byte[] image, string text)
        {
            // The previous texture is destroyed before a new one replaces the reference, so
            // repeated image questions don't pile up textures.
            if (loadedTexture != null)
                Destroy(loadedTexture);
            // The 2×2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image's dimensions.
            var texture = new Texture2D(2, 2);
            loadedTexture = texture;
            texture.LoadImage(image);
            imageContainer.SetActive(true);
            imageText.text = text;
            oldImageText.text = text;
            SetImageTexture(texture);
        }

        public IObservable<bool> ShowExtraTimePopup(PaymentReceipt paymentReceipt)
        {
            // The subject is handed to the popup and returned as it is; the caller sees whatever
            // values the popup pushes into it.
            var subject = new Subject<bool>();
            DependencyProvider.Get<Navigator>()
                .NavigatePopUp<ExtraTimePopup>(new ExtraTimePopupViewBundle(paymentReceipt, subject))
                .Subscribe();
            return subject;
        }

        private void SetImageTexture(Texture2D texture)
        {
            image.texture = texture;
            // SetNativeSize sets the rect to the texture's pixel size. The smaller of the two
            // ratios then scales both sides, so the image fits inside the original box and keeps
            // its aspect ratio. Example: a 400×300 box and an 800×400 image give ratios 0.5 and
            // 0.75, so 0.5 is used and the rect becomes 400×200.
            image.SetNativeSize();
            var rawImageSize = image.rectTransform.sizeDelta;
            var scaleX = originalImageSize.x / rawImageSize.x;
            var scaleY = originalImageSize.y / rawImageSize.y;
            var minScale = Math.Min(scaleX, scaleY);
            image.rectTransform.sizeDelta = new Vector2(rawImageSize.x * minScale, rawImageSize.y * minScale);
        }

        public virtual void ClearImage()
        {
            imageContainer.SetActive(false);
            // The RawImage drops its texture before that texture is destroyed, so it never points
            // at a destroyed object.
            image.texture = null;
            if (loadedTexture != null)
            {
                Destroy(loadedTexture);
                loadedTexture = null;
            }
            imageText.text = string.Empty;
            oldImageText.text = string.Empty;
        }

        private IObservable<Unit> PlayStart()
        {
            questionAnimator.enabled = true;
            var rotate = questionAnimator.GetBehaviour<ObservableStateMachineTrigger>();
            questionAnimator.SetTrigger("start");
            // Completes on the first state update whose normalized time reaches 1, that is, one
            // full pass of whatever state is playing.
            return rotate.OnStateUpdateAsObservable()
                .First(info => info.StateInfo.normalizedTime >= 1f)
                .AsUnitObservable();
        }

        public virtual IObservable<Unit> PlayRate()
        {
            questionWidget.CloseDoubleGuessAnimation();
            questionAnimator.enabled = true;
            var rotate = questionAnimator.GetBehaviour<ObservableStateMachineTrigger>();
            questionAnimator.SetTrigger("rate");
            // Unlike PlayStart, this waits for the ShowRateTransition state specifically, so
            // earlier states finishing don't end the wait.
            return rotate.OnStateUpdateAsObservable()
                .First(info => info.StateInfo.IsName("ShowRateTransition") && info.StateInfo.normalizedTime >= 1f)
                .AsUnitObservable();
        }

        private IObservable<Unit> PlayFlip(bool playVfx)
        {
            if (playVfx)
            {
                skipVfx.Show();
            }

            questionAnimator.enabled = true;
            return questionAnimator.SetTriggerAndWaitCompletion("skip");
        }

        private void Guess(AnswerOrdinal playerGuess)
        {
            OnGuess(playerGuess);
        }

        /// <summary>
        /// All four answers are enabled, whatever states were set for the previous question.
        /// </summary>
        private void EnableEveryAnswer()
        {
            questionWidget.SetAnswerEnabled(AnswerOrdinal.First);
            questionWidget.SetAnswerEnabled(AnswerOrdinal.Second);
            questionWidget.SetAnswerEnabled(AnswerOrdinal.Third);
            questionWidget.SetAnswerEnabled(AnswerOrdinal.Fourth);
        }

        private void TimeUp()
        {
            // The buttons are made non-interactable before the event is raised, so they are
            // already locked when OnTimeUp handlers run.
            questionWidget.SetButtonsInteractable(false);
            OnTimeUp();
        }

        private void Update()
        {
            // Only the frame in which Enter goes down runs the armed action. Resetting it
            // afterwards means further presses do nothing until OnRate arms it again.
            if (!Input.GetKeyDown(KeyCode.Return))
                return;
            returnAction();
            returnAction = () => { };
        }

        public IObservable<bool> ShouldShowBanner()
        {
            // Returns the property itself, so subscribers follow ToggleBanner and Hide.
            return showBanner;
        }

        public BannerPlacementId GetPlacement()
        {
            // The banner placement for this view is fixed to the rate screen.
            return BannerPlacementId.RateScreen;
        }

        public void HideQuestionReport()
        {
            reportButton.gameObject.SetActive(false);
            imageReportButton.gameObject.SetActive(false);
        }

        public void OnBack()
        {
            // Back counts as a neutral rating, made by clicking that button.
            rateNeutralButton.SimulateClick();
        }
    }
}
