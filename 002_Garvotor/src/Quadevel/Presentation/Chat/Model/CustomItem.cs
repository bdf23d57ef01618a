using Quadevel.Core.Domain.Messages;
using Quadevel.Presentation.Chat.View.Items;
using UnityEngine;

namespace Quadevel.Presentation.Chat.Model
{
    /// <summary>
    /// A row whose content the host draws for one of its custom messages.
    /// </summary>
    public class CustomItem : ChatItem
    {
        private readonly CustomMessage model;

        public CustomItem(CustomMessage model)
        {
            this.model = model;
        }

        public string Id
        {
            get { return model.Id; }
        }

        public RectTransform Content { get; private set; }

        public ChatItemType Type
        {
            get { return ChatItemType.Custom; }
        }

        public float Height { get; set; }

        public int SizeChecksRemaining { get; set; }

        public long GetDate()
        {
            return model.Date;
        }

        public CustomMessage GetModel()
        {
            return model;
        }

        public void SetContent(RectTransform content)
        {
            Content = content;
        }
    }
}
