/*
 * Sends a user message in the background and announces it on the shared message-publish subject.
 * Execute returns at once and gives the caller no result.
 */
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Messages
{
    public class SendMessage
    {
        private readonly IMessageService messageService;
        private readonly MessageRepository messageRepository;
        private readonly Subject<MessageEvent> messagePublishSubject;
        
        public SendMessage(
            IMessageService messageService, 
            MessageRepository messageRepository,
            Subject<MessageEvent> messagePublishSubject)
        {
            this.messageRepository = messageRepository;
            this.messageService = messageService;
            this.messagePublishSubject = messagePublishSubject;
        }
        
        public virtual void Execute(Message message)
        {
            // The three steps run in this order on the AsyncConversions scheduler. The message is
            // stored locally first, then sent, and the event is published only after SendMessage
            // returns.
            Observable.Start(() =>
                {
                    messageRepository.Put(message);
                    messageService.SendMessage(message);
                    messagePublishSubject.OnNext(MessageEvent.CreateEventForUserMessage(message));                    
                })
                .SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
                .Subscribe();
        }
    }
}
