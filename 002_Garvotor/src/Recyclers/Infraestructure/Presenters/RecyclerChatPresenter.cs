using System;
using System.Collections.Generic;
using Functional.Maybe;
using Recyclers.Domain.Models;
using Recyclers.Domain.Presentations;

namespace Recyclers.Infraestructure.Presenters
{
    /// <summary>
    /// Puts the rows ChatMessagesPresenter decides on in the recycling chat view, and answers its
    /// questions about the rows already there.
    /// </summary>
    public class RecyclerChatPresenter
    {
        private readonly RecyclerChatView view;

        /// <summary>
        /// This presenter keeps no state: every row and every answer lives in the view.
        /// </summary>
        public RecyclerChatPresenter(RecyclerChatView view)
        {
            this.view = view;
        }

        /// <summary>
        /// The page is passed on as given.
        /// </summary>
        public void AddPage(IEnumerable<ChatItem> page)
        {
            view.AddPage(page);
        }

        public void Add(ChatItem item)
        {
            view.Add(item);
        }

        public void Remove(string itemId)
        {
            view.Remove(itemId);
        }

        public void UpdateMessage(MessageView message)
        {
            view.UpdateMessage(message);
        }

        public bool HasMessageOfTheDay(DateTime dateTime)
        {
            return view.HasMessageOfTheDay(dateTime);
        }

        public bool ContainsItem(ChatItem item)
        {
            return view.ContainsItem(item);
        }

        public Maybe<MessageView> GetOldestMessage()
        {
            return view.GetOldestMessage();
        }

        public Maybe<ChatItem> FindNewestItem()
        {
            return view.FindNewestItem();
        }

        /// <summary>
        /// Previous and next are left to the view's own ordering.
        /// </summary>
        public Maybe<ChatItem> FindPreviousItem(ChatItem item)
        {
            return view.FindPreviousItem(item);
        }

        public Maybe<ChatItem> FindNextItem(ChatItem item)
        {
            return view.FindNextItem(item);
        }
    }
}
