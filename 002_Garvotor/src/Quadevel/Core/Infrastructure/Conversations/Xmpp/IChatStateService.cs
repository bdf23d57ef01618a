/*
 * Sends composing, paused and active chat states per conversation.
 */
namespace Quadevel.Core.Infrastructure.Conversations.xmpp
{
    public interface IChatStateService
    {
        void SendComposing(string conversationId);
        void SendComposingPaused(string conversationId);
        void SendActive(string conversationId);
    }
}
