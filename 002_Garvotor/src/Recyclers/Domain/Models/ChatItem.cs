
/*
 * Model for a row in the chat list: id, date as a long, item kind, and a height that layout code
 * can set.
 */
namespace Recyclers.Domain.Models
{
    public interface ChatItem
    {
        string Id { get; }
        long GetDate();
        ChatItemType ChatItemType { get; }
        float Height { get; set; }
    }

    public enum ChatItemType
    {
        MessageIn,
        MessageOut,
        DateSeparator,
        UnreadSeparator,
        EventSeparator,
        Empty,
        Custom
    }
}
