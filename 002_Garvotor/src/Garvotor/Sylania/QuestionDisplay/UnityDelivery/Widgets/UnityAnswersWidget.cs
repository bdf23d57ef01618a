/*
 * Shows four answer buttons and three rating buttons, turns their clicks into OnGuess and OnRate
 * events, and colours each answer as enabled, disabled, correct, incorrect or bombed. Unity
 * enabling and disabling the object raises OnShow and OnHide. SetAnswers is the entry point for
 * each question: it makes every button clickable again, wires the answer listeners on first use,
 * fills in the texts and arms ReturnAction with the correct button. Update runs that action when
 * Return is held in dev or RC builds. A separate animator drives the double-guess counter, whose
 * text goes from "2" to "1" and which is rebound when it closes.
 */
using Quadevel.Core.Utils;
using Quadevel.Core.Utils.Extensions;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers;
using Garvotor.Sylania.QuestionDisplay.Presentation.Widgets;
using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets.Components;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.Shared.UnityDelivery.VideoFx;
using Garvotor.Sylania.Utils;
using System;
using System.Collections.Generic;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets
{
    public class UnityAnswersWidget : MonoBehaviour, AnswersWidget
    {
        [SerializeField]
        private Animator answersAnimator;

        [SerializeField]
        private Animator doubleGuessAnimator;

        [SerializeField]
        private TextMeshProUGUI doubleGuessAmount;

        [SerializeField]
        private Image doubleGuessTopGradient;

        [SerializeField]
        private SimpleVfx skipVfx;

        [SerializeField]
        private AnswerButton firstAnswer;

        [SerializeField]
        private AnswerButton secondAnswer;

        [SerializeField]
        private AnswerButton thirdAnswer;

        [SerializeField]
        private AnswerButton fourthAnswer;

        [SerializeField]
        private Button rateNeutralButton;

        [SerializeField]
        private Button rateNegativeButton;

        [SerializeField]
        private Button ratePositiveButton;

        [SerializeField]
        private Color correctColor;

        [SerializeField]
        private Color incorrectColor;

        [SerializeField]
        private Color highlightedAnswerTextColor;

        [SerializeField]
        private Color disabledColor;

        [SerializeField]
        private Color defaultAnswerTextColor;

        [SerializeField]
        private Color defaultButtonColor;

        [SerializeField]
        private AudioClip showQuestionSound;

        [SerializeField]
        private GameObject firstOptionSpotlight;

        [SerializeField]
        private GameObject secondOptionSpotlight;

        [SerializeField]
        private GameObject thirdOptionSpotlight;

        [SerializeField]
        private GameObject fourthOptionSpotlight;

        private SoundPlayer soundPlayer;

        private DebugTogglesGateway debugToggles;

        /// <summary>
        /// Null until LazyInit runs. It then holds First to Fourth in that order, so each method
        /// looks up a button with AnswerOrdinal.ToIndex().
        /// </summary>
        private AnswerButton[] answersButtons;

        /// <summary>
        /// A no-op until SetAnswers replaces it. Update runs it once and then puts the no-op back.
        /// </summary>
        private Action ReturnAction = () => { };

        public event Action<AnswerOrdinal> OnGuess;

        public event Action<RateResult> OnRate;

        public event Action OnShow;

        public event Action OnHide;

        void Awake()
        {
            PresenterProvider.For(this);
            soundPlayer = ConfigurationProvider.GetSoundPlayer();
            debugToggles = ConfigurationProvider.GetDebugToggles();

            // The rate buttons are wired once here. The answer buttons are wired lazily in
            // LazyInit instead, so they can be wired when a method is called before Awake.
            rateNegativeButton.onClick.AddListener(() => OnRate(RateResult.Negative));
            rateNeutralButton.onClick.AddListener(() => OnRate(RateResult.Neutral));
            ratePositiveButton.onClick.AddListener(() => OnRate(RateResult.Positive));
        }

        void OnEnable()
        {
            OnShow();
        }

        void OnDisable()
        {
            OnHide();
        }

        AnswerButton[] GetAnswersButtons()
        {
            LazyInit();
            return answersButtons;
        }

        /// <summary>
        /// The null check limits the wiring to one pass. Without it, each call would add another
        /// listener per button, and one click would raise OnGuess more than once.
        /// </summary>
        private void LazyInit()
        {
            if (answersButtons == null)
            {
                firstAnswer.AddClickListener(() => OnGuess(AnswerOrdinal.First));
                secondAnswer.AddClickListener(() => OnGuess(AnswerOrdinal.Second));
                thirdAnswer.AddClickListener(() => OnGuess(AnswerOrdinal.Third));
                fourthAnswer.AddClickListener(() => OnGuess(AnswerOrdinal.Fourth));
                answersButtons = new[]{
                    firstAnswer, secondAnswer, thirdAnswer, fourthAnswer
                };
            }
        }

        /// <summary>
        /// answers needs an entry at every ordinal's index, so it must hold at least four items. A
        /// shorter list makes the List indexer throw.
        /// </summary>
        public void SetAnswers(List<string> answers, AnswerOrdinal correctAnswer)
        {
            // Reset only makes the buttons clickable again. Colours left by SetAnswerCorrect,
            // SetAnswerIncorrect or SetAnswerDisabled stay as they were until SetAnswerEnabled
            // restores them.
            Reset();
            LazyInit();

            firstAnswer.SetText(answers[AnswerOrdinal.First.ToIndex()]);
            secondAnswer.SetText(answers[AnswerOrdinal.Second.ToIndex()]);
            thirdAnswer.SetText(answers[AnswerOrdinal.Third.ToIndex()]);
            fourthAnswer.SetText(answers[AnswerOrdinal.Fourth.ToIndex()]);

            // The button comes from the same array the texts were just written to, so it shows
            // answers[correctAnswer.ToIndex()].
            AnswerButton correctAnswersButton = GetAnswersButtons()[correctAnswer.ToIndex()];
            HighlightRightAnswer(answers, correctAnswer, correctAnswersButton);

            // The closure captures this question's button. A later SetAnswers replaces the
            // closure, so Return never clicks an earlier question's answer.
            ReturnAction = () => correctAnswersButton.DoClick();
        }

        public void PlayInitialSound()
        {
            soundPlayer.Play(showQuestionSound);
        }

        /// <summary>
        /// The VFX shows at once, but the "skip" trigger is set only when the observable is
        /// subscribed. Its single Unit then arrives 0.45 seconds later, so a caller can wait for
        /// the flip before going on.
        /// </summary>
        public IObservable<Unit> PlayFlip(bool useVfx = false)
        {
            if (useVfx)
            {
                skipVfx.Show();
            }
            return Observable.Return(Unit.Default)
                             .Do(_ => answersAnimator.SetTrigger("skip"))
                             .Delay(TimeSpan.FromSeconds(0.45f));
        }

        public void TransitionToRate()
        {
            answersAnimator.SetTrigger("rate");
        }

        private void Reset()
        {
            SetButtonsInteractable(true);
        }

        /// <summary>
        /// True only when the build is dev or RC and the debug toggle also asks for it. In any
        /// other build the answer stays unmarked.
        /// </summary>
        private bool ShouldShowCorrectAnswer()
        {
            bool isDevOrRC = ClientEnvironment.IsDev() || ClientEnvironment.IsRC();
            return isDevOrRC && debugToggles.ShouldShowCorrectAnswer();
        }

        public void SetButtonsInteractable(bool interactable)
        {
            foreach (AnswerButton button in GetAnswersButtons())
            {
                button.SetInteractable(interactable);
            }
        }

        public void SetAnswerEnabled(AnswerOrdinal enabledAnswer)
        {
            AnswerButton button = GetAnswersButtons()[enabledAnswer.ToIndex()];
            // Restores both default colours as well as clickability, which undoes any earlier
            // disabled, correct or incorrect styling.
            button.SetBackgroundColor(defaultButtonColor);
            button.SetLabelColor(defaultAnswerTextColor);
            button.SetInteractable(true);
        }

        public void SetAnswerDisabled(AnswerOrdinal disabledAnswer)
        {
            AnswerButton button = GetAnswersButtons()[disabledAnswer.ToIndex()];
            // The background turns grey, but the label keeps its default colour.
            button.SetBackgroundColor(disabledColor);
            button.SetLabelColor(defaultAnswerTextColor);
            button.SetInteractable(false);
        }

        public void SetAnswerCorrect(AnswerOrdinal correctAnswer)
        {
            AnswerButton button = GetAnswersButtons()[correctAnswer.ToIndex()];
            HighlightCorrectAnswer(button);
            // Correct and incorrect answers share highlightedAnswerTextColor for the label and
            // differ only in background colour.
            button.SetInteractable(false);
        }

        private void HighlightCorrectAnswer(AnswerButton button)
        {
            button.SetBackgroundColor(correctColor);
            button.SetLabelColor(highlightedAnswerTextColor);
        }

        public void SetAnswerIncorrect(AnswerOrdinal incorrectAnswer)
        {
            AnswerButton button = GetAnswersButtons()[incorrectAnswer.ToIndex()];

            button.SetBackgroundColor(incorrectColor);
            button.SetLabelColor(highlightedAnswerTextColor);
            button.SetInteractable(false);
        }

        public void SetBomb(AnswerOrdinal incorrectAnswer)
        {
            AnswerButton button = GetAnswersButtons()[incorrectAnswer.ToIndex()];

            button.Bomb();
            button.SetInteractable(false);
        }

        public void ShowDoubleGuessAnimation()
        {
            // The animator is turned on again in each double-guess method before a trigger is set.
            doubleGuessAnimator.enabled = true;
            doubleGuessAmount.text = "2";
            doubleGuessAnimator.SetTrigger("start");
            doubleGuessTopGradient.gameObject.SetActive(true);
        }

        public void ShowWrongGuessAnimation()
        {
            doubleGuessAnimator.enabled = true;
            var trigger = doubleGuessAnimator.GetBehaviour<ObservableStateMachineTrigger>();
            doubleGuessAnimator.SetTrigger("wrong");
            // First completes the stream on the first state update past half of the state's
            // normalized time. The counter therefore drops to "1" midway through the "wrong"
            // animation, once.
            trigger.OnStateUpdateAsObservable()
                   .First(info => info.StateInfo.normalizedTime > 0.5f)
                   .AsUnitObservable()
                   .Do(_ => doubleGuessAmount.text = "1")
                   .Subscribe();
        }

        public void CloseDoubleGuessAnimation()
        {
            doubleGuessAnimator.enabled = true;
            doubleGuessAnimator.SetTriggerAndWaitCompletion("close", 1f).Subscribe(_ =>
            {
                doubleGuessTopGradient.gameObject.SetActive(false);
                // Rebind resets the animator's bound values, so the next ShowDoubleGuessAnimation
                // starts again from the default pose.
                doubleGuessAnimator.Rebind();
            });
        }

        private void Update()
        {
            // GetKey stays true on every frame the key is held. The no-op put back below makes one
            // hold click the correct answer only once per SetAnswers.
            if (!Input.GetKey(KeyCode.Return))
            {
                return;
            }

            bool isDevOrRC = ClientEnvironment.IsDev() || ClientEnvironment.IsRC();
            if (!isDevOrRC)
            {
                return;
            }

            ReturnAction();
            ReturnAction = () => { };
        }

        private void HighlightRightAnswer(List<string> answers, AnswerOrdinal correctAnswer, AnswerButton correctAnswersButton)
        {
            if (ShouldShowCorrectAnswer())
            {
                // Overwrites the plain text that SetAnswers has just set, wrapping it in markers.
                // The marked text stays until the next SetAnswers.
                correctAnswersButton.SetText("»   " + answers[correctAnswer.ToIndex()] + "   «");
            }
        }

        /// <summary>
        /// The four getters return the serialized spotlight objects as they are, without any setup.
        /// </summary>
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
    }
}
