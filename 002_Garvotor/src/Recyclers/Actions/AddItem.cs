/*
 * Chat item action that hands its item to the supplied callback on Execute, and asks for
 * evaluation only while the item's Height is still zero.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class AddItem : ChatItemAction
    {
        private readonly Action<ChatItem> action;

        public AddItem(ChatItem chatItem, Action<ChatItem> action)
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
