/*
 * Classic question screen: events for showing a question group, resuming a question rating and
 * hiding, plus a banner toggle and a shop popup.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Questions.Core.Domain;
using System;

namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public interface ClassicQuestionView
    {
        event Action<QuestionGroup, long, string, string> OnShow;
        event Action<Question, long, string, bool> OnRateResumed;
        event Action OnHide;

        void ToggleBanner(bool shouldShow);
        void OpenShopPopup();
    }
}
