/*
 * Asks Provider for a MatchRequestService and passes a lambda that constructs a
 * ClanMatchRequestService when one must be instantiated.
 */
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.MatchRequests;

namespace SocialModule.Core.Domain.MatchRequests {

    public static class MatchRequestFactory {
        public static MatchRequestService ProvideMatchRequestService() {
            return Provider.GetOrInstanciate<MatchRequestService>(() => new ClanMatchRequestService());
        }
    }

}
