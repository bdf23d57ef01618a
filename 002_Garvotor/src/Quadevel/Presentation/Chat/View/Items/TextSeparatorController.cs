/*
 * Shows a separator with text supplied by the caller: Init keeps the item for GetChatItem and puts
 * the given text, not anything from the item, into TextLabel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Chat.View.Items
{
    public class TextSeparatorController : MonoBehaviour
    {
        private ChatItem item;
        public Text TextLabel;

        public void Init(ChatItem item, string text)
        {
            this.item = item;
            TextLabel.text = text;
        }

        public ChatItem GetChatItem()
        {
            return item;
        }

        public GameObject GetGameObject()
        {
            return gameObject;
        }
    }
}
