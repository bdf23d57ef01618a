/*
 * Defines three chat list actions that each hold a ChatItem and a callback, and Execute passes the
 * item to that callback. They differ only in type, so callers can tell adding, paging and unread
 * entries apart.
 */
using Quadevel.Presentation.Chat.View.Items;
using System;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class AddItem : IChatItemAction
    {
        private readonly Action<ChatItem> action;
        public ChatItem ChatItem { get; private set; }

        public AddItem(ChatItem chatItem, Action<ChatItem> action)
        {
            ChatItem = chatItem;
            this.action = action;
        }

        public void Execute()
        {
            action.Invoke(ChatItem);
        }

        /// <summary>
        /// True only while the item's Height is 0; MoveItem, RemoveItem, ReplaceId and
        /// UpdateMessage always return false instead.
        /// </summary>
        public bool EvalNeeded()
        {
            return ChatItem.Height == 0;
        }
    }

    /// <summary>
    /// Same fields and behaviour as AddItem, including the zero-height check.
    /// </summary>
    public class PageItem : IChatItemAction
    {
        private readonly Action<ChatItem> action;
        public ChatItem ChatItem { get; private set; }

        public PageItem(ChatItem chatItem, Action<ChatItem> action)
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
            return ChatItem.Height == 0;
        }
    }

    /// <summary>
    /// Also identical to AddItem apart from its type.
    /// </summary>
    public class UnreadItem : IChatItemAction
    {
        private readonly Action<ChatItem> action;
        public ChatItem ChatItem { get; private set; }

        public UnreadItem(ChatItem chatItem, Action<ChatItem> action)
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
            return ChatItem.Height == 0;
        }
    }
}
