using Recyclers.Actions;
using Recyclers.Domain.Presentations;
using Recyclers.Infraestructure.Presenters;

namespace Recyclers.Infraestructure.Factories
{
    /// <summary>
    /// Each bubble gets its own presenter and parser; only the emoji service and configuration are
    /// shared.
    /// </summary>
    public static class ChatBubblePresenterProvider
    {
        public static ChatBubblePresenter Provide(ChatBubbleView view, bool isUserMessage)
        {
            var parsePartialBodyMessages = new ParsePartialBodyMessages();
            parsePartialBodyMessages.SetEmojiService(RecyclerChatProvider.ProvideEmojiService());
            return new ChatBubblePresenter(view, isUserMessage, parsePartialBodyMessages, RecyclerChatProvider.ProvideConfiguration());
        }
    }
}
