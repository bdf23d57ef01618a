/*
 * Models clan membership changes as two closed event types, each calling a fixed sequence of
 * ClanEventProcessor callbacks. A new clan reports a clan with or without chat, then item requests
 * with a clan. Leaving reports the departure, then item requests without a clan.
 */
namespace SocialModule.Core.Domain.Clan {

	public abstract class ClanEvent  {

		/// <summary>
		/// Private, so only the nested classes can derive from ClanEvent.
		/// </summary>
		private ClanEvent() {}

		public abstract void Process(ClanEventProcessor clanEventProcessor);
		
		public static ClanEvent CreateFromNewClan(string conversationId) {
			return new NewClanEvent(conversationId);
		}
		
		public static ClanEvent CreateFromLeaveClan() {
			return new LeaveClanEvent();
		}

		private class NewClanEvent : ClanEvent {
			private readonly string clanConversationId;

			public NewClanEvent(string clanConversationId) {
				this.clanConversationId = clanConversationId;
			}

			public override void Process(ClanEventProcessor clanEventProcessor) {

				// Null and empty ids both take the chat-less path.
				if (string.IsNullOrEmpty(clanConversationId)) {
					clanEventProcessor.ProcessNewClanWithoutChat();
				} else {
					clanEventProcessor.ProcessNewClanWithChat(clanConversationId);
				}
                clanEventProcessor.ProcessItemRequesttWithClan();
			}
		}

		private class LeaveClanEvent : ClanEvent {

            public LeaveClanEvent() {}

			public override void Process(ClanEventProcessor clanEventProcessor) {
				clanEventProcessor.ProcessLeaveClan();
                clanEventProcessor.ProcessItemRequesttWithoutClan();
			}
		}

		public interface ClanEventProcessor {
			void ProcessNewClanWithChat(string clanConversationId);
			void ProcessNewClanWithoutChat();
			void ProcessLeaveClan();
            void ProcessItemRequesttWithClan();
            void ProcessItemRequesttWithoutClan();
		}
	}
}
