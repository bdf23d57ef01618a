using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View;
using Quadevel.Presentation.Chat.View.Items;
using UniRx;

namespace Quadevel.Presentation.Chat.Presenter
{
    /// <summary>
    /// Puts the conversation's rows in the view: a date row heads each day, and the conversation's
    /// mode (one to one, or group, where runs of one sender share a header) places the rest.
    /// </summary>
    public class ChatMessagesPresenter : MessagesPresenter
    {
        /// <summary>
        /// How rows of each kind enter the view.
        /// </summary>
        public interface ConversationMode
        {
            void AddMessage(MessageView message);
            void UpdateFromAck(MessageView message);
            void AddDateSeparator(DateSeparator dateSeparator);
            void RemoveMessage(MessageView message);
            void AddEventSeparator(EventSeparator eventSeparator);
            void AddCustomItem(CustomItem customItem);
        }

        private readonly MessagesView view;
        private readonly Dictionary<long, DateSeparator> dateSeparators = new Dictionary<long, DateSeparator>();
        private ConversationMode mode;

        public ChatMessagesPresenter(MessagesView view)
        {
            this.view = view;
            mode = new NormalMode(view);
        }

        public void AsGroupMode()
        {
            mode = new GroupMode(view);
        }

        public void RemoveUnreadSeparator()
        {
            view.RemoveUnreadSeparator();
        }

        public void AddNewMessage(MessageView message)
        {
            EvaluateDateSeparator(message);
            mode.AddMessage(message);
        }

        public void RemoveMessage(MessageView message)
        {
            mode.RemoveMessage(message);
            var midnight = Midnight(message);
            DateSeparator separator;
            if (!view.HasMessageOnView(midnight) && dateSeparators.TryGetValue(midnight, out separator))
            {
                view.Remove(separator.Id);
                dateSeparators.Remove(midnight);
            }
        }

        public void UpdateFromAck(MessageView message)
        {
            mode.UpdateFromAck(message);
        }

        public void ReplaceMessageId(MessageView message, string oldId)
        {
            view.ReplaceId(message, oldId);
        }

        public void AddNewEvent(EventSeparator eventModel)
        {
            EvaluateDateSeparator(eventModel);
            mode.AddEventSeparator(eventModel);
        }

        public void AddCustomItem(CustomItem customItem)
        {
            EvaluateDateSeparator(customItem);
            mode.AddCustomItem(customItem);
        }

        /// <summary>
        /// A page of rows of any kind, placed oldest first.
        /// </summary>
        public void AddPage(List<ChatItem> messages)
        {
            foreach (var item in messages.OrderBy(item => item.GetDate()))
            {
                if (item is UnreadSeparator)
                {
                    view.UpdateUnreadSeparator((UnreadSeparator) item);
                    continue;
                }

                EvaluateDateSeparator(item);
                if (item is MessageView)
                {
                    mode.AddMessage((MessageView) item);
                }
                else if (item is EventSeparator)
                {
                    mode.AddEventSeparator((EventSeparator) item);
                }
                else if (item is CustomItem)
                {
                    mode.AddCustomItem((CustomItem) item);
                }
                else
                {
                    view.AddItem(item);
                }
            }
        }

        public IObservable<bool> IsViewVisible()
        {
            return Observable.Return(view.IsVisible());
        }

        private void EvaluateDateSeparator(ChatItem item)
        {
            var midnight = Midnight(item);
            if (dateSeparators.ContainsKey(midnight))
            {
                return;
            }

            var separator = new DateSeparator(midnight);
            dateSeparators.Add(midnight, separator);
            mode.AddDateSeparator(separator);
        }

        private static long Midnight(ChatItem item)
        {
            return item.GetDate().ConvertToDateTime().Date.ConvertToUnixTimestamp();
        }
    }
}
