/*
 * Carries a conversation id and a LastHasMore flag for showing earlier messages. The private
 * constructor leaves two factories as the only way in, and they differ only in the flag:
 * ForHasMore stores false, ForHasNotMore stores true.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class ShowPreviousMessagesEventParams
	{
		private ShowPreviousMessagesEventParams(bool lastHasMore, string conversationId)
		{
			LastHasMore = lastHasMore;
			ConversationId = conversationId;
		}

		public bool LastHasMore { get; private set; }

		public string ConversationId { get; private set; }

		public static ShowPreviousMessagesEventParams ForHasMore(string conversationId)
		{
			return new ShowPreviousMessagesEventParams(false, conversationId);
		}

		public static ShowPreviousMessagesEventParams ForHasNotMore(string conversationId)
		{
			return new ShowPreviousMessagesEventParams(true, conversationId);
		}

		public override string ToString()
		{
			return string.Format("[ShowPreviousMessagesEventParams conversationId='{0}' LastHasMore='{1}']",
				ConversationId,
				LastHasMore);
		}

	}
}
