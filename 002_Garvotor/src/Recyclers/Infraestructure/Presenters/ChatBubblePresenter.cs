using Recyclers.Actions;
using Recyclers.Configurations;
using Recyclers.Domain.Models;
using Recyclers.Domain.Presentations;
using Recyclers.Utils;
using Recyclers.Utils.Extensions;

namespace Recyclers.Infraestructure.Presenters
{
    /// <summary>
    /// Fills a message bubble: its body as text labels and emoji grids, the time, the pointer of a
    /// run's header, the sender's name in a group's received headers, and the user's status icon.
    /// </summary>
    public class ChatBubblePresenter
    {
        private readonly ChatBubbleView view;
        private readonly bool isUserMessage;
        private readonly ParsePartialBodyMessages parsePartialBodyMessages;
        private readonly RecyclerChatConfiguration configuration;

        public ChatBubblePresenter(ChatBubbleView view, bool isUserMessage, ParsePartialBodyMessages parsePartialBodyMessages,
            RecyclerChatConfiguration configuration)
        {
            this.view = view;
            this.isUserMessage = isUserMessage;
            this.parsePartialBodyMessages = parsePartialBodyMessages;
            this.configuration = configuration;
        }

        public void UpdateState(MessageView message)
        {
            // Cleared first so a reused bubble does not keep the labels and emoji grids of its
            // previous message.
            view.DestroyChildren();
            var parts = parsePartialBodyMessages.Execute(message.Body);
            for (var i = 0; i < parts.Count; i++)
            {
                if (parts[i].IsEmoji())
                {
                    // The flag is true only for an emoji run that ends the body.
                    view.AddEmojis(parts[i].ValueAsList(), i == parts.Count - 1);
                }
                else
                {
                    view.AddLabel(parts[i].ValueAsText());
                }
            }

            // Short time in the current culture, unlike the fixed HH:mm of the plain list.
            view.UpdateAck(message.SentAt.ToDateTime().ToShortTimeString());

            if (message.IsHeader)
            {
                view.ShowPointer();
            }
            else
            {
                view.HidePointer();
            }

            // The sender's name shows only on received headers in a group conversation, cut to
            // UserNameLength.
            if (!isUserMessage && message.IsHeader && configuration.IsConversationGroup)
            {
                view.ShowSenderName(message.UserName.Ellipsis(configuration.UserNameLength));
                view.ConfigureUserColor(message);
            }
            else
            {
                view.HideSenderName();
            }

            // The status icon belongs only to the user's own messages.
            if (isUserMessage)
            {
                view.ShowStatusIcon(message);
            }
            else
            {
                view.HideStatusIcon();
            }
        }
    }
}
