/*
 * Action tied to a ChatItem, with a check whether evaluation is needed.
 */
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public interface ChatItemAction
    {
        void Execute();
        bool EvalNeeded();
        ChatItem ChatItem { get; }
    }
}
