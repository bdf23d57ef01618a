/*
 * Deletes one message by id. The message is looked up first because its conversation id is needed.
 * Once it is found, it is removed from the local repository, deleted through the message service,
 * announced on the shared message-event subject and reported to chat events. If the lookup emits
 * nothing, none of these steps run.
 */
using System.Collections.Generic;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Infrastructure.Messages.Events;
using Quadevel.Core.Infrastructure.Messages.Events.Params;
using UniRx;

namespace Quadevel.Core.Actions.Messages
{
    public class DeleteMessage
    {
        private readonly IMessageService messageService;
        private readonly MessageRepository messageRepository;
        private readonly IChatEvents chatEvents;
        private readonly Subject<MessageEvent> messageEventSubject;
        
        public DeleteMessage(
            IMessageService messageService, 
            MessageRepository messageRepository, 
            IChatEvents chatEvents,
            Subject<MessageEvent> messageEventSubject)
        {
            this.messageService = messageService;
            this.messageRepository = messageRepository;
            this.chatEvents = chatEvents;
            this.messageEventSubject = messageEventSubject;
        }

        /// <summary>
        /// Static table shared by all instances. Only the "text" key exists, and it is the only key
        /// ever read.
        /// </summary>
        private static readonly Dictionary<string, MessageDeletedEventParams> eventParams =
            new Dictionary<string, MessageDeletedEventParams>
            {
                {"text", MessageDeletedEventParams.GetTextDeletedParam()},
            };

        public void Execute(string messageId)
        {
            messageRepository.Find(messageId)
                .Subscribe(message =>
                    {
                        // Local removal comes before the service call, and subscribers to the
                        // subject hear of the deletion only after both have run.
                        messageRepository.Delete(messageId);
                        messageService.DeleteMessage(message.ConversationId, messageId);
                        messageEventSubject.OnNext(MessageEvent.CreateEventForDeleteMessage(message));
                        NotifyMessageDeletedEvent(message);
                    }
                );
        }

        private void NotifyMessageDeletedEvent(Message message)
        {
            chatEvents.OnMessageDeleted(eventParams["text"]);
        }
    }
}
