/*
 * Shows the new-quests popup only when the quests service reports the current quests as new. In
 * that case Present clears the flag and returns the navigator's popup stream, which logs a
 * popup-referral metric for each value it emits. Otherwise Present returns a stream that just
 * emits one Unit and completes.
 */
using Garvotor.Sylania.Quests.Core;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Garvotor.Sylania.Quests.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class NewQuestPopupPresenter
    {
        private NewQuestsRepository newQuestRepository;

        private readonly QuestsNavigator navigator;
        private readonly QuestsService questsService;
        private readonly QuestsMetricsLogger metrics;

        public NewQuestPopupPresenter(QuestsService questsService, 
            QuestsNavigator navigator, 
            QuestsMetricsLogger metrics)
        {
            this.metrics = metrics;
            this.questsService = questsService;
            this.navigator = navigator;
        }

        public IObservable<Unit> Present()
        {
            return questsService.CurrentIsNew() ? ShowPopup() : Observable.ReturnUnit();
        }

        private IObservable<Unit> ShowPopup()
        {
            // The flag is cleared as soon as ShowPopup runs, before anyone subscribes to the popup
            // stream.
            questsService.MarkCurrentAsOld();
            return navigator.ShowNewQuestsPopup()
                .Do(_ => metrics.ShowQuests(QuestsReferral.Popup, false));
        }
    }
}
