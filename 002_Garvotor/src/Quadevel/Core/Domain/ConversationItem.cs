/*
 * Conversation items tagged as either a message or an event.
 */
namespace Quadevel.Core.Domain
{
    public enum ConversationItemType
    {
        Message,
        Event
    }

    public interface ConversationItem
    {
        ConversationItemType Type { get; }
    }
}
