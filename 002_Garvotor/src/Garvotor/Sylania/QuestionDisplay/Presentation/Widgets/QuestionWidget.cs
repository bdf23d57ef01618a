/*
 * Question view contract that sets plain text, or text with optional image bytes given as a Maybe.
 * It raises show, hide and report events, and plays a flip whose end can be awaited.
 */
using System;
using Functional.Maybe;
using UniRx;
using UnityEngine.UI;

namespace Garvotor.Sylania.QuestionDisplay.Presentation.Widgets
{
    public interface QuestionWidget
    {
        event Action OnShow;
        event Action OnHide;
        event Action OnReport;

        void SetQuestion(string questionStatement);
        void SetImageQuestion(Maybe<byte[]> imageData, string questionStatement);
        void ShowQuestionReport();
        IObservable<Unit> PlayFlip();
    }
}
