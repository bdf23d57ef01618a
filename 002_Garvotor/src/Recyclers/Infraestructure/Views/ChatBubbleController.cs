/*
 * Abstract base for one chat bubble; each subclass says whether it shows the user's own message.
 * UpdateState passes the message to a presenter from ChatBubblePresenterProvider, and the public
 * methods here are the view operations that presenter can drive: ack time, sender name, pointer,
 * text labels and emoji grids. Every label and grid created is recorded in removables, so
 * DestroyChildren can clear them before the bubble is reused. FixedUpdate pads each emoji grid
 * that directly follows a label by the number of lines that label wraps to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Recyclers.Infraestructure.Presenters;
using Recyclers.Utils.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Recyclers.Domain.Models;
using Recyclers.Domain.Presentations;
using Recyclers.Domain.Services;
using Recyclers.Infraestructure.Factories;

namespace Recyclers.Infraestructure.Views
{
    public abstract class ChatBubbleController : MonoBehaviour, ChatBubbleView
    {
        public RectOffset ChildRectOffset;
        public RectOffset HeaderRectOffset;
        public RectTransform ContentContainer;

        public Text AckLabel;
        public HorizontalLayoutGroup HorizontalLayoutGroup;
        public GameObject Pointer;
        public GameObject EmojisContainerPrefab;
        public GameObject TextPrefab;
        
        private ChatBubblePresenter presenter;
        private IDisposable textObservable;
        private EmojiService emojiService;

        /// <summary>
        /// Added to the width ratio before rounding up; for example, preferred width 300 in a
        /// 200-wide rect gives 1.5 + 0.1, which is 2 lines.
        /// </summary>
        private const float Offset = .1f;
        /// <summary>
        /// Holds the created Text labels and emoji grids in creation order; FixedUpdate depends on
        /// that order to pair a grid with the label before it.
        /// </summary>
        private readonly List<MonoBehaviour> removables = new List<MonoBehaviour>();

        protected abstract bool IsUserMessage { get; }

        /// <summary>
        /// Created on first use, so the subclass's IsUserMessage value is the one passed to the
        /// provider.
        /// </summary>
        private ChatBubblePresenter Presenter => presenter ?? (presenter = ChatBubblePresenterProvider.Provide(this, IsUserMessage));

        private EmojiService EmojiService => emojiService ?? (emojiService = RecyclerChatProvider.ProvideEmojiService());
        
        public void UpdateState(MessageView message)
        {
            Presenter.UpdateState(message);
        }

        public void DestroyChildren()
        {
            textObservable?.Dispose();
            // Destroys the whole GameObject of each tracked component and then empties the list,
            // so the next message starts with no children.
            removables.ForEach(behaviour => Destroy(behaviour.gameObject));
            removables.Clear();
        }

        public abstract void ConfigureUserColor(MessageView message);

        public abstract void ShowSenderName(string senderName);

        public abstract void HideSenderName();

        public abstract void ShowStatusIcon(MessageView message);

        public abstract void HideStatusIcon();

        public void UpdateAck(string shortTimeString)
        {
            AckLabel.text = shortTimeString;
        }

        public void AddLabel(string textValue)
        {
            var label = Instantiate(TextPrefab, ContentContainer).GetComponent<Text>();
            label.raycastTarget = false;
            removables.Add(label);
            label.text = textValue;
        }

        public void AddEmojis(IEnumerable<string> emojisList, bool isLast)
        {
            // The grid nests under the most recently added label when there is one, otherwise
            // directly under ContentContainer.
            var lastText = removables.LastOrDefault(r => r is Text).ToMaybe();
            var parentTransform = lastText.SelectOrElse(t => t.transform, () => ContentContainer);
            var grid = Instantiate(EmojisContainerPrefab, parentTransform);

            grid.ScaleOne();

            var emojisControllerBase = grid.GetComponent<EmojisGridController>();
            // Ids the service doesn't know become null sprites in this list.
            var sprites = emojisList.Select(EmojiService.ProvideEmoji).ToList();

            // When more content follows (isLast false), the grid gets bottom padding.
            emojisControllerBase.AddEmojis(sprites, !isLast);
            removables.Add(emojisControllerBase);
        }

        private void FixedUpdate()
        {
            if (removables.Count <= 1)
            {
                return;
            }
            
            // Walks adjacent pairs from the end on every physics step; only a grid placed directly
            // after a label gets its top margin updated.
            for (int i = removables.Count-1; i > 0; i--)
            {
                var emojis = removables[i] as EmojisGridController;
                var text = removables[i - 1] as Text;
                
                if (emojis == null || text == null)
                {
                    continue;
                }
             
                emojis.UpdateTopMargin(Mathf.CeilToInt(text.preferredWidth / text.rectTransform.rect.size.x + Offset));
            }
        }

        public void ShowPointer()
        {
            HorizontalLayoutGroup.padding = HeaderRectOffset;
            Pointer.SetActive(true);
        }

        public void HidePointer()
        {
            HorizontalLayoutGroup.padding = ChildRectOffset;
            Pointer.SetActive(false);
        }
    }
}
