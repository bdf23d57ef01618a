/*
 * Holds a MessageView and a callback that Execute invokes with it; EvalNeeded always returns
 * false.
 */
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class UpdateMessage : IChatItemAction
    {
        private readonly Action<MessageView> action;
        public ChatItem ChatItem { get; private set; }

        public UpdateMessage(MessageView chatItem, Action<MessageView> action)
        {
            ChatItem = chatItem;
            this.action = action;
        }

        public void Execute()
        {
            // Casting back is sound because the constructor is the only place ChatItem is
            // assigned, and it takes a MessageView.
            action.Invoke((MessageView) ChatItem);
        }

        public bool EvalNeeded()
        {
            return false;
        }
    }
}
