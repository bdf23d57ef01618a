/*
 * Chat item action that, on Execute, passes its message view and the id the view had before to the
 * callback; EvalNeeded is always false.
 */
using System;
using Recyclers.Domain.Models;

namespace Recyclers.Actions
{
    public class ReplaceId : ChatItemAction
    {
        private readonly string oldId;
        private readonly Action<MessageView, string> action;

        public ReplaceId(MessageView messageView, string oldId, Action<MessageView, string> action)
        {
            ChatItem = messageView;
            this.oldId = oldId;
            this.action = action;          
        }
        
        public ChatItem ChatItem { get; private set; }
        
        public void Execute()
        {
            // The as-cast cannot yield null, since the constructor only accepts a MessageView.
            action.Invoke(ChatItem as MessageView, oldId);
        }

        public bool EvalNeeded()
        {
            return false;
        }

    }
}
