/*
 * Asks the gateway to collect a quest's reward. As each result passes through, it logs a collect
 * metric with the quest's stored position, whatever the Maybe contains.
 */
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Garvotor.Sylania.Quests.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Core.Actions {

	public class CollectQuest {
		private readonly QuestsGateway gateway;
		private readonly QuestsService questsService;
		private readonly QuestsMetricsLogger metrics;

	    protected CollectQuest() { }

	    public CollectQuest(QuestsGateway gateway, QuestsService questsService, QuestsMetricsLogger metrics) {
			this.gateway = gateway;
			this.questsService = questsService;
			this.metrics = metrics;
		}

		public virtual IObservable<Maybe<CurrentQuests>> Execute(Quest quest) {
			return gateway.CollectQuest(quest.Id)
				.Do(_ => SendMetrics(quest));
		}

		private void SendMetrics(Quest quest) {
            // The position comes from the ids saved by RetrieveQuests. A quest that is not in that
            // list is logged with position -1.
            questsService.GetPosition(quest.Id)
				.Do	  (questPosition => metrics.Collect(metrics.DataForCollectEvent(quest, questPosition)))
				.DoWhenAbsent(() =>         metrics.Collect(metrics.DataForCollectEvent(quest, -1)));

		}
	}

}
