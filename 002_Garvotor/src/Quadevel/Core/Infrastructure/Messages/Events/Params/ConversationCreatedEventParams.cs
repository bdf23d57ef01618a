/*
 * Immutable holder for the id and referral of a newly created conversation; both are stored as
 * given, without checks, and both appear in ToString.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class ConversationCreatedEventParams
	{
		private readonly string conversationId;
		private readonly string referral;

		public ConversationCreatedEventParams(string conversationId, string referral)
		{
			this.conversationId = conversationId;
			this.referral = referral;
		}

		public string GetConversationId()
		{
			return conversationId;
		}

		public string GetReferral()
		{
			return referral;
		}

		public override string ToString()
		{
			return string.Format("[ConversationCreatedEventParams conversationId='{0}' referral='{1}']",
				conversationId,
				referral);
		}
	}
}
