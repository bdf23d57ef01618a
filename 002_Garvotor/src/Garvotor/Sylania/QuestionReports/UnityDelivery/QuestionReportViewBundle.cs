/*
 * Carries a question and a callback to run once it has been reported. When Apply is called on a
 * QuestionReportPopup, it passes both to that view's Prepare method unchanged.
 */
using Garvotor.Sylania.QuestionReports.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using System;

namespace Garvotor.Sylania.QuestionReports.UnityDelivery
{
    public class QuestionReportViewBundle : ViewBundle<QuestionReportPopup>
    {
        private readonly Question question;
        private readonly Action onQuestionReported;

        public QuestionReportViewBundle(Question question, Action onQuestionReported)
        {
            this.question = question;
            this.onQuestionReported = onQuestionReported;
        }

        public void Apply(QuestionReportPopup view)
        {
            view.Prepare(question, onQuestionReported);
        }
    }
}
