/*
 * Kind of chat row: incoming or outgoing message, date, unread or event separator, empty, or
 * custom.
 */
namespace Quadevel.Presentation.Chat.View.Items
{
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
