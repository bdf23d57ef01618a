/*
 * Carries a ChatItem and a callback that Execute invokes with it. EvalNeeded always returns false,
 * unlike the zero-height check in AddItem, PageItem and UnreadItem.
 */
using Quadevel.Presentation.Chat.View.Items;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class MoveItem : IChatItemAction
    {
        private readonly Action<ChatItem> action;
        public ChatItem ChatItem { get; private set; }

        public MoveItem(ChatItem chatItem, Action<ChatItem> action)
        {
            ChatItem = chatItem;
            this.action = action;
        }

        public void Execute()
        {
            action.Invoke(ChatItem);
        }

        public bool EvalNeeded()
        {
            return false;
        }
    }
}
