/*
 * Immutable record of one sender's chat state in a conversation. Callers can only ask whether the
 * sender is composing, so Paused and any other state read as not composing.
 */
namespace Quadevel.Core.Domain.ChatStates
{
    public class ParticipantChatState
    {
        private readonly string conversationId;
        private readonly string sender;
        private readonly ChatState state;

        public ParticipantChatState(
            string conversationId, 
            string sender,
            ChatState state)
        {
            this.conversationId = conversationId;
            this.sender = sender;
            this.state = state;
        }

        public string GetConversationId()
        {
            return conversationId;
        }

        public string GetSender()
        {
            return sender;
        }

        public bool IsComposing()
        {
            return state.Equals(ChatState.Composing);
        }
    }
}
