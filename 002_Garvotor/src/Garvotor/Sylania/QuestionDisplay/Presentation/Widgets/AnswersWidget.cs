/*
 * View contract for a question's answer buttons. It raises OnGuess with the chosen AnswerOrdinal,
 * OnRate with a RateResult, and show and hide events. Callers mark answers as enabled, correct,
 * incorrect or bombed, lock the buttons, and run guess animations and a flip.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.QuestionDisplay.Core;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface AnswersWidget
    {
        event Action<AnswerOrdinal> OnGuess;
        event Action<RateResult> OnRate;
        event Action OnShow;
        event Action OnHide;
        /// <summary>
        /// Receives the answer texts together with the ordinal of the correct one.
        /// </summary>
        void SetAnswers(List<string> answers, AnswerOrdinal correctAnswer);
        void SetAnswerEnabled(AnswerOrdinal enabledAnswer);
        void SetButtonsInteractable(bool interactable);
        void SetAnswerCorrect(AnswerOrdinal correctAnswer);
        void SetAnswerIncorrect(AnswerOrdinal incorrectAnswer);
        void ShowWrongGuessAnimation();
        void SetBomb(AnswerOrdinal incorrectAnswer);
        void ShowDoubleGuessAnimation();
        void CloseDoubleGuessAnimation();
        void PlayInitialSound();
        /// <summary>
        /// useVfx defaults to false, and the returned observable lets a caller wait for the flip to
        /// end.
        /// </summary>
        IObservable<Unit> PlayFlip(bool useVfx = false);
        void TransitionToRate();
        /// <summary>
        /// Four getters, one per answer slot, each return that slot's spotlight GameObject.
        /// </summary>
        GameObject GetFirstAnswerSpotlight();
        GameObject GetSecondAnswerSpotlight();
        GameObject GetThirdAnswerSpotlight();
        GameObject GetFourthAnswerSpotlight();
    }
}
