/*
 * Chat list row with an id, a long date, a type, a settable height and a settable
 * size-checks-remaining counter.
 */
namespace Quadevel.Presentation.Chat.View.Items
{
    public interface ChatItem
    {
        string Id { get; }
        long GetDate();
        ChatItemType Type { get; }
        float Height { get; set; }
        int SizeChecksRemaining { get; set; }
    }
}
