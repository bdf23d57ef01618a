/*
 * After each sync event, loads all stored conversations and emits an unread-conversation event for
 * each one that has unread messages. The subscription is moved to the AsyncConversions scheduler.
 */
using Quadevel.Core.Domain.Conversations;
using Quadevel.Core.Domain.Sync;
using Quadevel.Core.Actions;
using UniRx;

namespace Quadevel.Core.Processors
{
	public class LoadFromDatabaseUnreadConversationsAfterSync : Startable
	{
		private readonly IObservable<SyncEvent> syncObservable;
		private readonly IObserver<ConversationEvent> conversationEventObserver;
		private readonly IConversationRepository conversationRepository;

		public LoadFromDatabaseUnreadConversationsAfterSync(IObservable<SyncEvent> syncObservable,
			IObserver<ConversationEvent> conversationEventObserver, IConversationRepository conversationRepository)
		{
			this.syncObservable = syncObservable;
			this.conversationEventObserver = conversationEventObserver;
			this.conversationRepository = conversationRepository;
		}

		public Stopable Start()
		{
			// FindAll runs again for every sync event, so each sync publishes every conversation
			// that is still unread, including ones published before.
			var sub = syncObservable.SubscribeOn(Scheduler.DefaultSchedulers.AsyncConversions)
				.SelectMany(_ => conversationRepository.FindAll().ToObservable())
				.Where(conv => conv.HasUnreadMessages())
				.Select(ConversationEvent.BuildForUnreadConversation)
				.Subscribe(conversationEventObserver.OnNext);

			return new Stopable(sub);
			
		}
	}
}
