/*
 * Holds a ChatItem and a callback, and Execute hands the item to it. EvalNeeded always returns
 * false, so it matches MoveItem in shape and differs from it only by type.
 */
using Quadevel.Presentation.Chat.View.Items;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class RemoveItem : IChatItemAction
    {
        private readonly Action<ChatItem> action;
        public ChatItem ChatItem { get; private set; }

        public RemoveItem(ChatItem chatItem, Action<ChatItem> action)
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
