/*
 * Immutable holder of one active-conversation count, set in the constructor and exposed through a
 * getter and ToString.
 */
namespace Quadevel.Core.Infrastructure.Conversations.Events.Params
{
    public class ViewNewChatEventPrams
    {
        private readonly int activeConversations;

        public ViewNewChatEventPrams(int activeConversations)
		{
			this.activeConversations = activeConversations;
		}

        public int GetActiveConversations()
        {
            return activeConversations;
        }

        public override string ToString ()
        {
            // Example: 4 gives "[ViewChatListEventParam activeConversations='4']".
            return string.Format("[ViewChatListEventParam activeConversations='{0}']", activeConversations);
        }
    }
}
