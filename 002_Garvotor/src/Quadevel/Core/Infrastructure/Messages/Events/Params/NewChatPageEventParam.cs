/*
 * Immutable holder for the conversation type of a new chat page event, exposed by a getter and
 * shown in ToString.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class NewChatPageEventParam
	{
		private readonly string conversationType;

		public NewChatPageEventParam(string conversationType)
		{
			this.conversationType = conversationType;
		}

		public string GetConversationType()
		{
			return conversationType;
		}

		public override string ToString()
		{
			return string.Format("[NewChatPageEventParam conversationType='{0}']",
				conversationType);
		}
	}
}
