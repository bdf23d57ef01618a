/*
 * Shows an event separator in the chat list: Init keeps the item and copies its Description into
 * EventLabel, and the getters return the item and this object.
 */
using Quadevel.Presentation.Chat.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Chat.View.Items
{
    public class EventSeparatorController : MonoBehaviour
    {
        public Text EventLabel;

        private EventSeparator item;

        public void Init(EventSeparator item)
        {
            this.item = item;
            EventLabel.text = item.Description;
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
