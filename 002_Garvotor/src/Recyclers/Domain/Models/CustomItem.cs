/*
 * Chat item that wraps a CustomMessage, taking its id and date from that model and reporting the
 * Custom type. Height, SizeChecksRemaining and the RectTransform content are layout state set from
 * outside after creation. The class also serves as a comparer that puts custom items ahead of all
 * other items.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Recyclers.Domain.Models
{
    public class CustomItem : ChatItem, IComparer<ChatItem>
    {
        private readonly CustomMessage model;
        
        public CustomItem(CustomMessage model)
        {
            this.model = model;
        }

        public float Height { get; set; }
        
        public int SizeChecksRemaining { get; set; }
        public RectTransform Content { get; private set; }

        /// <summary>
        /// Content has a private setter, so this method is the only way to assign it.
        /// </summary>
        public void SetContent(RectTransform content)
        {
            Content = content;
        }
                
        public string Id => this.model.Id;
        
        public long GetDate()
        {
            return this.model.Date;
        }
        
        public CustomMessage GetModel()
        {
            return this.model;
        }

        public ChatItemType ChatItemType => ChatItemType.Custom;

        /// <summary>
        /// Delegates to the static CompareTo, so every CustomItem used as a comparer gives the same
        /// ordering.
        /// </summary>
        public int Compare(ChatItem x, ChatItem y)
        {
            return CompareTo(x, y);
        }

        /// <summary>
        /// Custom items sort among themselves by date and come before every other item; if only x is not
        /// custom, it sorts after y. Two non-custom items compare as equal.
        /// </summary>
        public static int CompareTo(ChatItem x, ChatItem y)
        {
            var xIsCustomMessageAction = x is CustomItem;
            var yIsCustomMessageAction = y is CustomItem;
            
            if (xIsCustomMessageAction && yIsCustomMessageAction)
            {
                // For example, dates 100 and 200 give a negative result, keeping the older custom
                // item first.
                return x.GetDate().CompareTo(y.GetDate());
            }

            if (!xIsCustomMessageAction && !yIsCustomMessageAction)
            {
                return 0;
            }

            return xIsCustomMessageAction ? -1 : 1;
        }

        public override string ToString()
        {
            return $"{Id}";
        }
    }
}
