using System;
using System.Globalization;
using Quadevel.Core.Domain.Contacts;
using Quadevel.Core.Domain.Events;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Presentation.Actions.Conversations.GenericDialog;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.Presenter;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Views;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Chat.View
{
    /// <summary>
    /// The chat room screen in its plainest working form: the conversation's title, its rows, the
    /// input and the send button, over the chat room presenter.
    /// </summary>
    public class ChatRoomScreen : ScreenBase, ChatRoomView
    {
        [SerializeField] private Text title = null;
        [SerializeField] private Text lastSeen = null;
        [SerializeField] private GameObject composing = null;
        [SerializeField] private GameObject loading = null;
        [SerializeField] private GameObject topMessage = null;
        [SerializeField] private RectTransform avatar = null;
        [SerializeField] private InputField input = null;
        [SerializeField] private Button sendButton = null;
        [SerializeField] private MessagesList messages = null;

        private ChatRoomScreenPresenter presenter;

        /// <summary>
        /// Shows the conversation once the chat holds it.
        /// </summary>
        public void Open(string conversationId)
        {
            presenter = Factory.ProvideChatRoomScreenPresenter(this, messages);
            sendButton.onClick.AddListener(() =>
            {
                presenter.SendMessage(input.text);
                input.text = string.Empty;
            });
            presenter.InitializeWithConversationId(conversationId).Take(1)
                .Subscribe(ShowWithConversation, error => Debug.LogError(error));
        }

        public override void OnVisible(string referral)
        {
            presenter.OnVisible(referral);
        }

        public override void OnInvisible()
        {
            presenter.OnInvisible();
        }

        public IObservable<PopupResultEvent> ShowConfirmPopup(string text)
        {
            return new GenericPopupProvider().Provide().Show(text);
        }

        public void ShowWithConversation(ConversationViewModel conversation)
        {
            presenter.Initialize(conversation);
        }

        public void ResetAndCleanConversation()
        {
            presenter.DisposeSubscriptions();
            messages.Clear();
        }

        public void HideTopMessage()
        {
            topMessage.SetActive(false);
        }

        public void ShowTopMessage()
        {
            topMessage.SetActive(true);
        }

        public void UpdateConversation(ConversationViewModel conversation)
        {
            UpdateConversationHeader(conversation);
        }

        public void UpdateConversationHeader(ConversationViewModel conversation)
        {
            SetTitle(conversation.Name);
        }

        public void NextPageRequested()
        {
            messages.ShowLoading();
        }

        public void SetTitle(string convName)
        {
            title.text = convName;
        }

        public void Kill()
        {
            Destroy(gameObject);
        }

        public void HideLoading()
        {
            loading.SetActive(false);
        }

        public void ShowLoading()
        {
            loading.SetActive(true);
        }

        public void UpdateContact(Contact interlocutor)
        {
            SetTitle(interlocutor.DisplayName);
        }

        public void UpdateDraft(string draft)
        {
            input.text = draft;
        }

        public string GetInputText()
        {
            return input.text;
        }

        public void HideKeyboard()
        {
            input.DeactivateInputField();
        }

        public void ChatActive()
        {
            composing.SetActive(false);
        }

        public void ChatComposing()
        {
            composing.SetActive(true);
        }

        public void SetLastSeen(DateTime? lastSeenDate)
        {
            lastSeen.text = lastSeenDate.HasValue ? lastSeenDate.Value.ToString("g", CultureInfo.InvariantCulture) : string.Empty;
        }

        public void RenderUserAvatar(ContactInfo interlocutor)
        {
            Factory.ProvideUserAvatarResolver()(avatar, interlocutor);
        }

        public void RenderPinnedConversationAvatar(string modelId)
        {
            Factory.ProvidePinnedConversationAvatarResolver()(avatar, modelId);
        }

        public IObservable<CustomItem> UpdateCustomItemContentOnMainThread(CustomItem customItem)
        {
            return Observable.Start(() =>
            {
                UpdateCustomItemContent(customItem);
                return customItem;
            }, Scheduler.MainThread);
        }

        public void UpdateCustomItemContent(CustomItem customItem)
        {
            customItem.SetContent(Factory.ProvideCustomItemProvider()(customItem.GetModel()));
        }

        private void OnDestroy()
        {
            if (presenter != null)
            {
                presenter.OnDestroy();
            }
        }
    }
}
