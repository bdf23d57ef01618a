/*
 * Event kinds numbered by declaration order, which puts Unknown at 3.
 */
namespace Quadevel.Core.Domain.Events
{
    public enum EventType
    {
        DeleteConversation,
        DeleteMessage,
        NewGroup,
        Unknown,
        AddedConversationUser,
        RemovedConversationUser,
        UserLeftConversation
    }
}
