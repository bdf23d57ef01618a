/*
 * On each sync event, reads the messages the repository reports as unsent and passes each one to
 * the SendMessage action. Both observing and subscribing use the async conversion scheduler, so
 * sending runs off the thread that raised the event.
 */
using Quadevel.Core.Domain.Messages;
using UniRx;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Actions;
using Quadevel.Core.Actions.Messages;

namespace Quadevel.Core.Processors
{
    public class SendPendingMessagesWhenUserSynced : Startable
    {
        private readonly IObservable<SyncEvent> syncObservable;
        private readonly MessageRepository messageRepository;
        private readonly SendMessage sendMessage;
    
        public SendPendingMessagesWhenUserSynced(IObservable<SyncEvent> syncObservable, MessageRepository messageRepository, SendMessage sendMessage)
        {
            this.syncObservable = syncObservable;
            this.messageRepository = messageRepository;
            this.sendMessage = sendMessage;
        }

        public Stopable Start()
        {
            return new Stopable(
               syncObservable.ObserveOn(Scheduler.DefaultSchedulers.AsyncConversions)
                   .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                   .SelectMany((SyncEvent _) => messageRepository.GetUnsentMessages().ToReactiveCollection())
                   .Subscribe(sendMessage.Execute)
           );
        }
    }
}
