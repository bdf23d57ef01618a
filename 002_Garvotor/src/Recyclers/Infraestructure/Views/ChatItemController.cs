/*
 * A recycled chat-list row that holds one child object per kind of item; Bind shows the child
 * matching the ChatItem's type, hides the others and initializes it from the model. Initialize
 * must run before Bind: it stores the contact-name lookup and the callback that takes back custom
 * content, and it builds the child list. After each Bind or Resized, Ready stays false for
 * UnityResizeTime frames so the layout can settle before the row's size is used. Clear hides all
 * children and drops the model so the row can be bound again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using UnityEngine;
using Recyclers.Domain.Models;
using Recyclers.Domain.Presentations;
using Recyclers.Utils;
using Recyclers.Utils.Extensions;

namespace Recyclers.Infraestructure.Views
{
    public class ChatItemController : MonoBehaviour, ChatItemView
    {
        /// <summary>
        /// Number of Update calls to wait; after Resized sets 3, Ready becomes true on the third
        /// Update.
        /// </summary>
        private const int UnityResizeTime = 3;

        public GameObject TextSeparator;
        public GameObject EventSeparator;
        public GameObject UnreadSeparator;
        public GameObject BubbleFriendToggle;
        public GameObject BubbleUserToggle;
        public GameObject CustomItem;

        /// <summary>
        /// Assigned in Initialize and null before that.
        /// </summary>
        public RectTransform RectTransform { get; private set; }
        public ChatItem Model { get; private set; }
        public bool Ready { get; private set; }

        private IEnumerable<GameObject> chatItems;
        private int framesToEvalRemaining;
        private Action<RectTransform> instantiateOutSide;
        private Func<string, Maybe<string>> contactNameProvider;

        public void Initialize(Action<RectTransform> instantiateOutSide, Func<string,Maybe<string>> contactNameProvider)
        {
            this.instantiateOutSide = instantiateOutSide;
            this.contactNameProvider = contactNameProvider;
            chatItems = new GameObject[] {TextSeparator, EventSeparator, UnreadSeparator, BubbleFriendToggle, BubbleUserToggle, CustomItem};
            RectTransform = GetComponent<RectTransform>();
        }

        public float GetModelHeight()
        {
            // Returns 0 when nothing is bound, for example after Clear.
            return Model?.Height ?? 0;
        }
        
        public void Bind(ChatItem chatItem)
        {
            Model = chatItem;
            
            // Any other type leaves the children as they are, but Model is still replaced and the
            // resize countdown restarts.
            switch (chatItem.ChatItemType)
            {
                case ChatItemType.MessageIn:
                    // Each as cast relies on the type tag matching the model's class.
                    Bind(chatItem as MessageView, false);
                    break;
                case ChatItemType.MessageOut:
                    Bind(chatItem as MessageView, true);
                    break;
                case ChatItemType.DateSeparator:
                    Bind(chatItem as DateSeparator);
                    break;
                case ChatItemType.UnreadSeparator:
                    Bind(chatItem as UnreadSeparator);
                    break;
                case ChatItemType.EventSeparator:
                    Bind(chatItem as EventSeparator);
                    break;
                case ChatItemType.Custom:
                    Bind(chatItem as CustomItem);
                    break;
            }

            Resized();
        }

        public void Resized()
        {
            Ready = false;
            framesToEvalRemaining = UnityResizeTime;
        }

        private void Update()
        {
            // The countdown is finished or was never started, so there is nothing to do.
            if (framesToEvalRemaining <= 0)
            {
                return;
            }

            framesToEvalRemaining--;

            if (framesToEvalRemaining > 0)
            {
                return;
            }

            Ready = true;
        }

        private void Bind(MessageView messageModel, bool isUserMessage)
        {
            var go = isUserMessage ? BubbleUserToggle : BubbleFriendToggle;
            var view = go.GetComponent<ChatBubbleView>();

            ShowChatItem(go);

            // A name from the contact provider overrides the message's UserName. It is set before
            // UpdateState so the bubble shows the resolved name.
            messageModel.UpdateContactName(contactNameProvider(messageModel.Sender).OrElse(messageModel.UserName));
            
            view.UpdateState(messageModel);
        }

        private void Bind(DateSeparator dateSeparatorModel)
        {
            // The time of day is dropped before the description is looked up.
            var date = dateSeparatorModel.GetDate().ToDateTime();
            var description = DateUtils.EvaluateLastDays(date.Date);
            TextSeparator.GetComponent<TextSeparatorController>().Init(dateSeparatorModel, description);
            ShowChatItem(TextSeparator);
        }
        
        private void Bind(UnreadSeparator unreadSeparatorModel)
        {
            UnreadSeparator.GetComponent<UnreadSeparatorController>().Init(unreadSeparatorModel);
            ShowChatItem(UnreadSeparator);
        }
       
        private void Bind(EventSeparator eventSeparatorModel)
        {
            // The model's name changes only when the provider returns one; otherwise the
            // description is built from the existing data.
            contactNameProvider(eventSeparatorModel.ContactId).Do(contactName => { eventSeparatorModel.UpdateContactName(contactName); });
            EventSeparator.GetComponent<EventSeparatorController>().Init(eventSeparatorModel.Description);
            ShowChatItem(EventSeparator);        
        }

        private void Bind(CustomItem customItemModel)
        {
            CustomItem.GetComponent<CustomItemController>().Init(customItemModel, instantiateOutSide);
            ShowChatItem(CustomItem);
        }

        public void Clear()
        {
            if (chatItems != null)
            {
                // chatItems is null before Initialize and after OnDestroy, and in that case only
                // the model and Ready are reset.
                foreach (var gameObject in chatItems)
                {
                    gameObject.SetActive(false);
                }
            }

            Model = null;
            Ready = false;
        }

        private void ShowChatItem(GameObject chatItem)
        {
            if (chatItems != null)
            {
                // Hides every other child first, so at most one child stays active.
                foreach (var gameObject in chatItems.Where(i => i != chatItem))
                {
                    gameObject.SetActive(false);
                }
            }

            chatItem.SetActive(true);
        }

        private void OnDestroy()
        {
            // Makes Clear and ShowChatItem skip their loops once the row is destroyed.
            chatItems = null;
        }
    }
}
