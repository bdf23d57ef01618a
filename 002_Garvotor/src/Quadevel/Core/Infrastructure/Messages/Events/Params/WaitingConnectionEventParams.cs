/*
 * Wraps a single conversation id; the constructor is private, so From is the only way to create
 * one, and the id cannot change afterwards.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
    public class WaitingConnectionEventParams
    {
        private WaitingConnectionEventParams(string conversationId)
        {
            ConversationId = conversationId;
        }

        public string ConversationId { get; private set; }

        public static WaitingConnectionEventParams From(string conversationId)
        {
            return new WaitingConnectionEventParams(conversationId);
        }
    }
}
