/*
 * Chat item action that passes its item to the supplied callback on Execute and never asks for
 * evaluation, since EvalNeeded is always false.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class MoveItem : ChatItemAction
    {
        private readonly Action<ChatItem> action;

        public MoveItem(ChatItem chatItem, Action<ChatItem> action)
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
