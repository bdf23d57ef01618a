namespace Quadevel.Core.Infrastructure.Conversations.XMPP
{
    /// <summary>
    /// Each chat-state call targets one conversation by id.
    /// </summary>
    public interface IChatStateService
    {
        void SendComposing (string conversationId);

        void SendComposingPaused (string conversationId);

        void SendActive (string conversationId);
    }
}
