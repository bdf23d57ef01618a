/*
 * Quests list view that creates a QuestView per quest, clears, and sets a timer that returns an
 * IDisposable. It also hides the timer and raises a back event.
 */
using System;
using Garvotor.Sylania.Quests.Core.Domain;

namespace Garvotor.Sylania.Quests.Presentation
{
    public interface QuestsView
    {
        event Action OnBackButtonClick;
        QuestView CreateQuestView(Quest quest);
        void Clear();
        IDisposable SetTimer(long remainingSeconds);
        void HideTimer();
    }
}
