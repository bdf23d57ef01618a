/*
 * Recycled chat-list cell that holds one child object per chat item kind and shows just the one
 * matching its bound model. Initialize must run first, since it collects the children and the
 * RectTransform. Bind then dispatches on the model's Type to a typed Bind, which fills that
 * child's controller and activates it. When a re-check is due, Bind clears Ready and starts a
 * frame countdown that Update runs down before Ready is set again. Clear hides every child and
 * drops the model so the cell can be reused.
 */
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using Quadevel.Presentation.Conversations.Model;
using Functional.Maybe;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Quadevel.Core.Infrastructure.Factories;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class RecyclerChatItem : MonoBehaviour, IRecyclerChatItem
    {
        /// <summary>
        /// Base number of Update frames to wait after a bind before the cell reports Ready.
        /// </summary>
        private const int magicNumberOfResizeTime = 3;

        public int Index { get; private set; }
        public RectTransform RectTransform { get; private set; }
        public ChatItem Model { get; set; }
        public Maybe<ConversationViewModel> Conversation { get; private set; }
        /// <summary>
        /// An unbound cell reports Int32.MaxValue rather than zero.
        /// </summary>
        public int SizeChecksRemaining { get { return Model != null ? Model.SizeChecksRemaining : Int32.MaxValue; } }

        public GameObject TextSeparator;
        public GameObject EventSeparator;
        public GameObject UnreadSeparator;
        public GameObject BubbleFriendToggle;
        public GameObject BubbleUserToggle;
        public GameObject CustomItem;

        public string ModelString = string.Empty;

        public bool Ready { get; private set; }

        private IEnumerable<GameObject> chatItems;
        private bool isEvalTile;
        private int framesToEvalRemaining = 0;
        private Action<RectTransform> instantiateOutSide;

        public void Initialize(bool isEvalTile, Action<RectTransform> instantiateOutSide)
        {
            this.isEvalTile = isEvalTile;
            this.instantiateOutSide = instantiateOutSide;
            // Every object in this array is hidden by Clear and by ShowChatItem, so a child kind
            // missing from it would stay visible next to the bound one.
            this.chatItems = new GameObject[] { TextSeparator, EventSeparator, UnreadSeparator, BubbleFriendToggle, BubbleUserToggle, CustomItem };
            this.RectTransform = GetComponent<RectTransform>();
        }

        public float GetModelHeight()
        {
            return Model != null ? Model.Height : 0;
        }

        public void SetIndex(int index)
        {
            this.Index = index;
        }

        public Maybe<GameObject> GetActiveGameObject()
        {
            return chatItems.SingleMaybe(go => go.activeSelf);
        }

        /// <summary>
        /// Keeps the conversation from the previous bind, so a reused cell carries it over.
        /// </summary>
        public void Bind(ChatItem chatItem)
        {
            Bind(chatItem, Conversation);
        }

        public void Bind(ChatItem chatItem, Maybe<ConversationViewModel> conversation)
        {
            Conversation = conversation;
            Model = chatItem;
            ModelString = chatItem.ToString();
            bool evalLater = false;
            // A Type with no matching case leaves the children and evalLater unchanged.
            switch (chatItem.Type)
            {
                case ChatItemType.MessageIn:
                    evalLater = Bind(chatItem as MessageView, false);
                    break;
                case ChatItemType.MessageOut:
                    evalLater = Bind(chatItem as MessageView, true);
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
            // The countdown starts for eval tiles, or when the model still has size checks left;
            // otherwise Ready keeps its current value.
            if (isEvalTile || chatItem.SizeChecksRemaining > 0)
            {
                Ready = false;
                // For example, a bubble whose view defers evaluation gives 3 + 1 = 4 frames; any
                // other item gives 3.
                framesToEvalRemaining = magicNumberOfResizeTime + (evalLater ? 1 : 0);
            }
            
        }

        private void Update()
        {
            // Zero means no countdown is running, so Ready is left alone.
            if (framesToEvalRemaining <= 0)
                return;

            --framesToEvalRemaining;
            // Ready turns true on the Update that brings the count to zero, e.g. the fourth Update
            // after a deferred-bubble bind.
            if (framesToEvalRemaining == 0)
            {
                Ready = true;
            }
        }

        /// <summary>
        /// Returns
        /// - true if evaluation will happen afterwards
        /// - false if evaluation is already done
        /// </summary>
        public bool Bind(MessageView messageModel, bool isUserMessage)
        {
            // Outgoing messages use the user bubble and incoming ones the friend bubble.
            var chatItem = isUserMessage ? BubbleUserToggle : BubbleFriendToggle;
            var view = chatItem.GetComponent<ChatBubbleView>();
            ShowChatItem(chatItem);
            // The bubble view's result is passed back to Bind, where true adds one frame to the
            // countdown.
            return view.UpdateState(messageModel, Conversation);
        }

        public void Bind(DateSeparator dateSeparatorModel)
        {
            var dateOfSep = dateSeparatorModel.GetDate().GetDateTime();
            // Only the calendar date is kept, then rendered with the localized texts from the
            // factory.
            var strDate = dateOfSep.Date.EvaluateLastDays(Factory.ProvideI18nTexts());
            TextSeparator.GetComponent<TextSeparatorController>().Init(dateSeparatorModel, strDate);
            ShowChatItem(TextSeparator);
        }

        void Bind(UnreadSeparator unreadSeparatorModel)
        {
            UnreadSeparator.GetComponent<UnreadSeparatorController>().Init(unreadSeparatorModel, Factory.ProvideI18nTexts());
            ShowChatItem(UnreadSeparator);
        }

        public void Bind(EventSeparator eventSeparatorModel)
        {
            EventSeparator.GetComponent<EventSeparatorController>().Init(eventSeparatorModel);
            ShowChatItem(EventSeparator);
        }

        void Bind(CustomItem customItemModel)
        {
            // Passes on the callback given to Initialize, so Initialize must have run first.
            CustomItem.GetComponent<CustomItemController>().Init(customItemModel, instantiateOutSide);
            ShowChatItem(CustomItem);
        }

        public void Clear()
        {
            // The null check lets Clear run before Initialize or after OnDestroy.
            chatItems?.ForEach(c => c.SetActive(false));
            Model = null;
            Ready = false;
        }

        void ShowChatItem(GameObject chatItem)
        {
            // Other children are hidden before this one is shown, leaving one active child for
            // GetActiveGameObject.
            chatItems?.Where(i => i != chatItem).ForEach(i => i.SetActive(false));
            chatItem.SetActive(true);
        }

        private void OnDestroy()
        {
            // With the list null, later Clear or ShowChatItem calls skip the hiding step.
            this.chatItems = null;
        }
    }
}
