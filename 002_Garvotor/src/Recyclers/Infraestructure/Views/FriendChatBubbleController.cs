/*
 * Bubble for messages from other participants. It shows the sender's name in a colour looked up by
 * sender and conversation, and the status icon methods do nothing.
 */
using Recyclers.Domain.Models;
using Recyclers.Infraestructure.Factories;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Recyclers.Infraestructure.Views
{
    public class FriendChatBubbleController : ChatBubbleController
    {
        public Text UserName;
        
        protected override bool IsUserMessage => false;
        
        public override void ConfigureUserColor(MessageView message)
        {
            // The subscription isn't stored, so the colour is applied whenever the lookup emits.
            RecyclerChatProvider.ProvideGetUserColor().Execute(message.Sender, message.ConversationId).Subscribe(
                color => { UserName.color = color; });
        }

        public override void ShowSenderName(string senderName)
        {
            // UserName may be unassigned; in that case both name methods return without doing
            // anything.
            if (UserName == null)
            {
                return;
            }

            UserName.text = senderName;
            UserName.gameObject.SetActive(true);
        }

        public override void HideSenderName()
        {
            if (UserName == null)
            {
                return;
            }

            UserName.text = string.Empty;
            UserName.gameObject.SetActive(false);
        }

        /// <summary>
        /// These bubbles show no status icon, so there is nothing to show or hide.
        /// </summary>
        public override void ShowStatusIcon(MessageView message)
        {
            
        }

        public override void HideStatusIcon()
        {
            
        }
    }
}
