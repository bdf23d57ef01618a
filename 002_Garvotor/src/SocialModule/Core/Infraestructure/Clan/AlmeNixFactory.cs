using SocialModule.Core.Domain.Clan;
using SocialModule.Core.Domain.Social;

namespace SocialModule.Core.Infraestructure.Clan
{
    public static class AlmeNixFactory
    {
        /// <summary>
        /// The clan module talks to the social server through the social module's shared socket.
        /// </summary>
        public static ClanService CreateAlmeNixService()
        {
            return new AlmeNixService(new AlmeNixMessagesService(SocialFactory.ProvideWebSocketMessageService(),
                SocialFactory.ProvideConnectionService()));
        }
    }
}
