/*
 * Chat item action that passes its item to the callback on Execute, and asks for evaluation only
 * while the item's Height is still zero.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class UnreadItem : ChatItemAction
    {
        private readonly Action<ChatItem> action;

        public UnreadItem(ChatItem chatItem, Action<ChatItem> action)
        {
            ChatItem = chatItem;
            this.action = action;          
        }
        
        public ChatItem ChatItem { get; private set; }
        
        public void Execute()
        {
            action.Invoke(ChatItem);
        }

        public bool EvalNeeded()
        {
            return ChatItem.Height == 0;
        }

    }
}
