/*
 * Handles conversation-deleted events. It removes a conversation's messages up to the event's date
 * and its MoreRepository entry, then either deletes the conversation or keeps a reset copy when it
 * is permanent. Start filters the events, casts their data to DeleteConversationEventData, looks
 * up the conversation by remote id and pairs each result with the data through DeleteConversation.
 * The returned conversation becomes a deleted event sent to the conversation event observer.
 */
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain;
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Domain.Messages;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Core.Actions;
using UniRx;

namespace Quadevel.Core.Processors
{
	public class DeleteConversationWhenEventWithDateArrives : Startable
	{
		private readonly IConversationRepository conversationRepository;
		private readonly MessageRepository messageRepository;
		private readonly IObservable<Event> eventObservable;
		private readonly IObserver<ConversationEvent> conversationEventObserver;
		private readonly MoreRepository moreRepository;

		public DeleteConversationWhenEventWithDateArrives(IConversationRepository conversationRepository, MessageRepository messageRepository, IObservable<Event> eventObservable, IObserver<ConversationEvent> conversationEventObserver, MoreRepository moreRepository)
		{
			this.conversationRepository = conversationRepository;
			this.messageRepository = messageRepository;
			this.eventObservable = eventObservable;
			this.conversationEventObserver = conversationEventObserver;
			this.moreRepository = moreRepository;
		}

		public Stopable Start()
		{
			var sub = eventObservable
				.Where(e => e.IsFromConversationDeleted())
				.Select(e => e.GetData())
				.Cast<EventData, DeleteConversationEventData>()
				.SelectMany(data => conversationRepository.FindByRemoteId(data.ConversationId),
					DeleteConversation)
				.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
				.Select(ConversationEvent.BuildFromConversationDeleted)
				.Subscribe(conversationEventObserver.OnNext);

			return new Stopable(sub);

		}

		private Conversation DeleteConversation(DeleteConversationEventData data, Conversation conversation)
		{
			// Messages created at or before the event date are deleted one at a time by id, and
			// later messages stay. With a date of 100, messages at 90 and 100 are deleted and one
			// at 110 is kept.
			List<Message> messages = messageRepository.FindAllByConversationId(conversation.RemoteId);
			messages.FindAll(m => m.CreatedAt <= data.GetDate()).Select(m => m.MessageId).ForEach(id =>
			{
				messageRepository.Delete(id);
			});

			moreRepository.Delete(conversation.RemoteId);

            // The unread count and last message are reset before the branch. A permanent
            // conversation is therefore stored emptied, and the published event carries the reset
            // copy even when the stored conversation is deleted.
            conversation = conversation.ResetUnreadAndLastMessage();
            if (!conversation.Permanent)
            {
                conversationRepository.Delete(conversation.RemoteId);
            }
            else
            {
                conversationRepository.Put(conversation);
            }

            return conversation;
        }
	}
}
