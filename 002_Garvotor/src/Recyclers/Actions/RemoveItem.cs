/*
 * Chat item action that passes its item to the supplied callback on Execute and never needs
 * evaluation.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class RemoveItem : ChatItemAction
    {
        private readonly Action<ChatItem> action;

        public RemoveItem(ChatItem chatItem, Action<ChatItem> action)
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
            return false;
        }

    }
}
