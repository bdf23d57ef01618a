/*
 * Holds a MessageView together with its previous id. Execute passes both to the callback, and
 * EvalNeeded always returns false.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class ReplaceId : IChatItemAction
    {
        private readonly string oldId;
        private readonly Action<MessageView, string> action;
        public ChatItem ChatItem { get; private set; }

        public ReplaceId(MessageView messageView, string oldId, Action<MessageView, string> action)
        {
            ChatItem = messageView;
            this.oldId = oldId;
            this.action = action;
        }

        public void Execute()
        {
            // The cast cannot fail, because ChatItem is only assigned in the constructor and
            // always from a MessageView.
            action.Invoke((MessageView) ChatItem, oldId);
        }

        public bool EvalNeeded()
        {
            return false;
        }
    }
}
