/*
 * Presenter for the chat message list. It adds and removes messages, applies ack updates, and
 * moves a message from its old id to a new one. It inserts events, custom items and pages of
 * items. It also removes the unread separator, switches to group mode, and reports view visibility
 * as a boolean stream.
 */
using System;
using System.Collections.Generic;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using UniRx;

namespace Quadevel.Presentation.Chat.Presenter
{
    public interface MessagesPresenter
    {
        void RemoveUnreadSeparator();
        void AddNewMessage(MessageView message);
        void RemoveMessage(MessageView message);
        void UpdateFromAck(MessageView message);
        void ReplaceMessageId(MessageView message, string oldId);
        void AsGroupMode();
        void AddNewEvent(EventSeparator eventModel);
        void AddPage(List<ChatItem> messages);
        IObservable<bool> IsViewVisible();
        void AddCustomItem(CustomItem customItem);
    }
}
