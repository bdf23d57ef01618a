using System;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using UniRx;

namespace Quadevel.Core.Actions.Conversations
{
    /// <summary>
    /// Asks the server for the next page of a conversation's history, when it has more, and
    /// completes once the server says the history arrived.
    /// </summary>
    public class GetNextRemotePage
    {
        private readonly MoreRepository moreRepository;
        private readonly HistoryService historyService;
        private readonly IObservable<Unit> historyOkObservable;

        public GetNextRemotePage(MoreRepository moreRepository, HistoryService historyService, IObservable<Unit> historyOkObservable)
        {
            this.moreRepository = moreRepository;
            this.historyService = historyService;
            this.historyOkObservable = historyOkObservable;
        }

        public IObservable<Unit> Execute(string conversationId)
        {
            if (!moreRepository.HasMorePages(conversationId))
            {
                return Observable.Empty<Unit>();
            }
            MoreDefinition more = moreRepository.Get(conversationId).Value;
            var arrival = historyOkObservable.First().Multicast(new ReplaySubject<Unit>());
            arrival.Connect();
            moreRepository.SetAsRequested(more);
            historyService.Send(more);
            return arrival;
        }
    }
}
