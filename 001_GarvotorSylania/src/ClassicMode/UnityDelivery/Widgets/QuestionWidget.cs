/*
 * Shows a question's statement and four answers and turns answer button clicks into OnGuess events
 * with the clicked ordinal. The buttons are gathered and wired once, lazily, so any call that
 * touches them works even before Awake. The marking methods only change whether a button takes
 * clicks; the timer, sound and double guess animator are shown or triggered on request. Setup must
 * provide the SoundPlayer before PlaySound is called.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    /// <summary>
    /// The question screen's statement and four answer buttons, as the old question view drives them:
    /// a click on an answer raises OnGuess with its ordinal. An answer that is marked (disabled,
    /// correct, incorrect, bombed) stops taking clicks.
    /// </summary>
    public class QuestionWidget : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI statement;
        [SerializeField] private Button firstAnswer;
        [SerializeField] private Button secondAnswer;
        [SerializeField] private Button thirdAnswer;
        [SerializeField] private Button fourthAnswer;
        [SerializeField] private TextMeshProUGUI firstAnswerText;
        [SerializeField] private TextMeshProUGUI secondAnswerText;
        [SerializeField] private TextMeshProUGUI thirdAnswerText;
        [SerializeField] private TextMeshProUGUI fourthAnswerText;
        [SerializeField] private GameObject battleTimer;
        [SerializeField] private TextMeshProUGUI battleTimerText;
        [SerializeField] private Animator doubleGuessAnimator;
        [SerializeField] private AudioClip showQuestionSound;

        private SoundPlayer soundPlayer;
        private Button[] answerButtons;

        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscriber does nothing.
        /// </summary>
        public event Action<AnswerOrdinal> OnGuess = delegate { };

        private void Awake()
        {
            AnswerButtons();
        }

        public void Setup(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        /// <summary>
        /// Builds the button array on first use and adds one click listener per button; later calls
        /// return the same array, so listeners are never added twice.
        /// </summary>
        private Button[] AnswerButtons()
        {
            if (answerButtons == null)
            {
                answerButtons = new[] {firstAnswer, secondAnswer, thirdAnswer, fourthAnswer};
                for (var index = 0; index < answerButtons.Length; index++)
                {
                    // Each lambda captures the ordinal made for its own index instead of the
                    // shared loop variable.
                    var ordinal = index.ToAnswerOrdinal();
                    answerButtons[index].onClick.AddListener(() => OnGuess(ordinal));
                }
            }
            return answerButtons;
        }

        private void SetInteractable(AnswerOrdinal answer, bool interactable)
        {
            AnswerButtons()[answer.ToIndex()].interactable = interactable;
        }

        /// <summary>
        /// Answers are read by position 0 to 3, so the list needs at least four items and any more
        /// are ignored; the correct answer is not used here.
        /// </summary>
        public void SetQuestion(string questionStatement, List<string> answers, AnswerOrdinal correctAnswer)
        {
            statement.text = questionStatement;
            var texts = new[] {firstAnswerText, secondAnswerText, thirdAnswerText, fourthAnswerText};
            for (var index = 0; index < texts.Length; index++)
            {
                texts[index].text = answers[index];
            }
        }

        public void SetAnswerEnabled(AnswerOrdinal answer)
        {
            SetInteractable(answer, true);
        }

        public void SetAnswerDisabled(AnswerOrdinal answer)
        {
            SetInteractable(answer, false);
        }

        /// <summary>
        /// Correct, incorrect and bomb marks, like disable, only make the button non-interactable.
        /// </summary>
        public void SetAnswerCorrect(AnswerOrdinal answer)
        {
            SetInteractable(answer, false);
        }

        public void SetAnswerIncorrect(AnswerOrdinal answer)
        {
            SetInteractable(answer, false);
        }

        public void SetBomb(AnswerOrdinal answer)
        {
            SetInteractable(answer, false);
        }

        /// <summary>
        /// Sets all four buttons at once, overriding earlier per answer marks.
        /// </summary>
        public void SetButtonsInteractable(bool interactable)
        {
            foreach (var button in AnswerButtons())
            {
                button.interactable = interactable;
            }
        }

        public void ShowBattleTimer(float remainingSeconds)
        {
            battleTimer.SetActive(true);
            // Rounds up so the last partial second still shows: 4.2 shows 5, 0.3 shows 1, and 0
            // shows 0.
            battleTimerText.text = ((int) Math.Ceiling(remainingSeconds)).ToString();
        }

        public void HideBattleTimer()
        {
            battleTimer.SetActive(false);
        }

        public void PlaySound()
        {
            soundPlayer.Play(showQuestionSound);
        }

        public void ShowDoubleGuessAnimation()
        {
            // The three triggers start, wrong and close must exist on the double guess animator
            // controller.
            doubleGuessAnimator.SetTrigger("start");
        }

        public void ShowWrongGuessAnimation()
        {
            doubleGuessAnimator.SetTrigger("wrong");
        }

        public void CloseDoubleGuessAnimation()
        {
            doubleGuessAnimator.SetTrigger("close");
        }
    }
}
