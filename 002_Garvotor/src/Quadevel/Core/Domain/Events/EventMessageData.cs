/*
 * Event messages expose a type, a long date, a chat flag and an id. EventMessageType gives
 * explicit numbers 0 to 7, with Unknown at 3 between NewGroup and AddedConversationUser, so each
 * kind keeps its number if members move.
 */
namespace Quadevel.Core.Domain.Events
{
    public interface EventMessageData
    {
        EventMessageType GetEventType ();

        long GetDate ();

        bool IsChatEvent ();

        string GetId ();
    }

    public enum EventMessageType
    {
        DeleteConversation = 0,
        DeleteMessage = 1,
        NewGroup = 2,
        Unknown = 3,
        AddedConversationUser = 4,
        RemovedConversationUser = 5,
        UserLeftConversation = 6,
        UpdateConversationAttributes = 7
    }
}
