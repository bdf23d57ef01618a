/*
 * Chat item action holding a MessageView, which it passes to the callback on Execute; it never
 * needs evaluation.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class UpdateMessage : ChatItemAction
    {
        private readonly Action<MessageView> action;

        public UpdateMessage(MessageView chatItem, Action<MessageView> action)
        {
            ChatItem = chatItem;
            this.action = action;          
        }
        
        public ChatItem ChatItem { get; private set; }
        
        public void Execute()
        {
            // The as-cast always succeeds because the constructor only takes a MessageView.
            action.Invoke(ChatItem as MessageView);
        }

        public bool EvalNeeded()
        {
            return false;
        }

    }
}
