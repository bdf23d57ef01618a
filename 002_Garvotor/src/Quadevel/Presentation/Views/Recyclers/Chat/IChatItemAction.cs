/*
 * Action bound to a chat item: Execute runs it, and EvalNeeded reports whether evaluation is
 * needed.
 */
using Quadevel.Presentation.Chat.View.Items;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public interface IChatItemAction
    {
        void Execute();
        bool EvalNeeded();
        ChatItem ChatItem { get; }
    }
}
