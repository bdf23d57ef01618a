/*
 * Immutable snapshot of a chat view: referral, unread count, conversation type and id, member
 * count, whether there are messages and the last message date, each set once by the constructor
 * and read through its getter.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class ViewChatEventParams
	{
		private readonly string referral;
		private readonly int unreadMessages;
		private readonly string conversationType;
		private readonly string conversationId;
		private readonly int totalMembers;
		private readonly bool hasMessages;
		private readonly long lastMessageDate;


		/// <summary>
		/// Values are stored as passed with no range checks, so a negative unread or member count
		/// is kept.
		/// </summary>
		public ViewChatEventParams(string referral, int unreadMessages, string conversationType,
		    string conversationId, int totalMembers, bool hasMessages, long lastMessageDate)
		{
			this.referral = referral;
			this.unreadMessages = unreadMessages;
			this.conversationType = conversationType;
			this.conversationId = conversationId;
			this.totalMembers = totalMembers;
			this.hasMessages = hasMessages;
			this.lastMessageDate = lastMessageDate;
		}

		public string GetReferral()
		{
			return referral;
		}

		public int GetUnreadMessages()
		{
			return unreadMessages;
		}

		public string GetConversationType()
		{
			return conversationType;
		}

		public override string ToString()
		{
			// Only the first four fields appear here; member count, hasMessages and
			// lastMessageDate are left out of the text.
			return string.Format("[ViewChatEventParams referral={0}, unreadMessages={1}, conversationType={2}, conversationId={3}]",
				referral,
				unreadMessages,
				conversationType,
				conversationId);
		}

		public string GetConversationId()
		{
			return conversationId;
		}

		public int GetTotalMembers()
		{
			return totalMembers;
		}

		public bool HasMessages()
		{
			return hasMessages;
		}

		public long GetLastMessageDate()
		{
			return lastMessageDate;
		}
	}

}
