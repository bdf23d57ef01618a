using Recyclers.Domain.Models;
using Recyclers.Infraestructure.Factories;
using UnityEngine;
using UnityEngine.UI;

namespace Recyclers.Infraestructure.Views
{
    /// <summary>
    /// The row above the first unread message: the singular text for one, the plural with the
    /// count above one.
    /// </summary>
    public class UnreadSeparatorController : MonoBehaviour
    {
        public Text TextLabel;

        public void Init(UnreadSeparator unreadSeparator)
        {
            var i18NService = RecyclerChatProvider.ProvideI18NService();
            var count = unreadSeparator.UnreadCount;
            TextLabel.text = count > 1
                ? i18NService.GetUnreadMessagesPlural(count.ToString())
                : i18NService.GetUnreadMessagesSingular();
        }
    }
}
