/*
 * Marks a stored message as read, both locally and through the message service.
 */
using System;
using Quadevel.Core.Domain.Messages;
using UniRx;

namespace Quadevel.Core.Actions.Messages
{
    public class MarkMessageAsRead
    {
        private readonly MessageRepository messageRepository;
        private readonly IMessageService messageService;

        public MarkMessageAsRead(
            MessageRepository messageRepository,
            IMessageService messageService
        )
        {
            this.messageRepository = messageRepository;
            this.messageService = messageService;
        }
        

        public IObservable<Unit> Observe(string id)
        {
            // Nothing runs until the result is subscribed. Each message that Find emits is then
            // turned into its read form and stored with Put, and only after that is it reported to
            // the service by conversation and message id.
            return messageRepository
                .Find(id)
                .Select(message => message.MarkAsRead())
                .Do( message => messageRepository.Put(message))
                .Do(message => messageService.MarkAsRead(message.ConversationId,message.MessageId))
                .AsUnitObservable();
        }
    }
}
