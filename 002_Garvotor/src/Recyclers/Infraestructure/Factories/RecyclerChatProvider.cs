using Recyclers.Actions;
using Recyclers.Configurations;
using Recyclers.Domain.Repositories;
using Recyclers.Domain.Services;
using Recyclers.Infraestructure.Repositories;
using Recyclers.Infraestructure.Services;

namespace Recyclers.Infraestructure.Factories
{
    /// <summary>
    /// The chat's shared configuration, which the host sets, and the services the rows use: no
    /// emoji sprites and the plain English texts of the null services.
    /// </summary>
    public static class RecyclerChatProvider
    {
        /// <summary>
        /// One colour index store for the run, so a user keeps a colour in a conversation.
        /// </summary>
        private static readonly ColorIndexRepository ColorIndexRepository = new InMemoryColorIndexRepository();
        private static RecyclerChatConfiguration configuration;

        public static void SetConfiguration(RecyclerChatConfiguration chatConfiguration)
        {
            configuration = chatConfiguration;
        }

        public static RecyclerChatConfiguration ProvideConfiguration()
        {
            return configuration;
        }

        public static EmojiService ProvideEmojiService()
        {
            return new NullEmojiService();
        }

        public static I18NService ProvideI18NService()
        {
            return new NullI18NService();
        }

        public static GetUserColor ProvideGetUserColor()
        {
            return new GetUserColor(ColorIndexRepository, configuration);
        }
    }
}
