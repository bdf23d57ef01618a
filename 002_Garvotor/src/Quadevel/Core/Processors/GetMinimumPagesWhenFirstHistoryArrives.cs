/*
 * Stores each incoming MoreDefinition. When the stored message count for its conversation is below
 * the configured minimum history size, it requests the next remote page. Observation and
 * subscription both use the AsyncConversions scheduler. The empty Subscribe discards the page
 * results, and the Stopable ends the chain.
 */
using Quadevel.Core.Actions.Conversations;
using Quadevel.Core.Configurations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Actions;
using UniRx;

namespace Quadevel.Core.Processors
{
    public class GetMinimumPagesWhenFirstHistoryArrives : Startable
    {
        private readonly MoreRepository moreRepository;
        private readonly MessageRepository messageRepository;
        private readonly GetNextRemotePage getRemotePage;
        private readonly IObservable<MoreDefinition> moreDefinitionObservable;

        public GetMinimumPagesWhenFirstHistoryArrives(MoreRepository moreRepository, MessageRepository messageRepository, GetNextRemotePage getRemotePage, IObservable<MoreDefinition> moreDefinitionObservable)
        {
            this.moreRepository = moreRepository;
            this.messageRepository = messageRepository;
            this.getRemotePage = getRemotePage;
            this.moreDefinitionObservable = moreDefinitionObservable;
        }

        public Stopable Start()
        {
            var sub = moreDefinitionObservable
                .ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Do(newMore =>
                {
                    // Put runs before the size check, so the definition is saved even when no page
                    // is fetched.
                    moreRepository.Put(newMore);
                })
                .SelectMany(newMore => messageRepository.Size(newMore.ConversationId), Tuple.Create)
                .Where(tuple => tuple.Item2 < Configuration.MinHistorySize())
                .Select(tuple => tuple.Item1)
                .SelectMany(newMore => getRemotePage.Execute(newMore.ConversationId)).Subscribe();

            return new Stopable(sub);
            
        } 
    }
}
