/*
 * Shows the unread-messages separator and localizes its label through I18nTexts. Init must store
 * the texts before calling UpdateUnread, because the label lookup uses them; later calls to
 * UpdateUnread swap the item and redraw the label.
 */
using Quadevel.Presentation.Chat.Model;
using Garvotor.I18n;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Chat.View.Items
{
    public class UnreadSeparatorController : MonoBehaviour
    {
        private const string TidXUnreadMessagesPlural = "TID_x_unread_messages_plural";
        private const string TidXUnreadMessages = "TID_x_unread_messages";

        private UnreadSeparator item;
        private I18nTexts i18NTexts;
        public Text TextLabel;

        public void Init(UnreadSeparator item, I18nTexts i18NTexts)
        {
            this.i18NTexts = i18NTexts;
            UpdateUnread(item);
        }

        public void UpdateUnread(UnreadSeparator unread)
        {
            item = unread;

            UpdateLabel();
        }

        private void UpdateLabel()
        {
            var total = item.UnreadCount;
            // Counts above 1 use the plural key with the count as argument, so 3 passes "3";
            // counts of 1, 0 or less use the singular key with no count.
            var labelValue = total > 1 ? 
                i18NTexts.GetText(TidXUnreadMessagesPlural, total.ToString()) : 
                i18NTexts.GetText(TidXUnreadMessages);
            
            TextLabel.text = labelValue;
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
