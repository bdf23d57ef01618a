/*
 * View of one chat room. Callers show, reset or update a conversation and its header. They set the
 * title, last seen time, contact and avatars, toggle the loading indicator and the top message,
 * and read the input or update the draft. ChatActive and ChatComposing switch the displayed chat
 * state. ShowConfirmPopup returns a stream with the popup result.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Events;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Conversations.Model;
using UniRx;

namespace Quadevel.Presentation.Chat.View
{
    public interface ChatRoomView
    {
        IObservable<PopupResultEvent> ShowConfirmPopup(string text);
        void ShowWithConversation(ConversationViewModel conversation);
        void ResetAndCleanConversation();
        void HideTopMessage();
        void UpdateConversation(ConversationViewModel conversation);
        void UpdateConversationHeader(ConversationViewModel conversation);
        void NextPageRequested();
        void SetTitle(string convName);
        void Kill();
        void HideLoading();
        void ShowLoading();
        void UpdateContact(Contact interlocutor);
        void ShowTopMessage();
        void UpdateDraft(string draft);
        string GetInputText();
        void HideKeyboard();
        void ChatActive();
        void ChatComposing();
        void SetLastSeen(DateTime? lastSeenDate);
        void RenderUserAvatar(ContactInfo interlocutor);
        void RenderPinnedConversationAvatar(string modelId);
        /// <summary>
        /// Returns the custom item through an observable, unlike the plain UpdateCustomItemContent
        /// below it.
        /// </summary>
        IObservable<CustomItem> UpdateCustomItemContentOnMainThread(CustomItem customItem);
        void UpdateCustomItemContent(CustomItem customItem);
    }
}
