/*
 * Fetches the first page of the player ranking for the logged user's country over the message
 * service and maps the reply into RankingItem objects. Unlike the global service, GetRanking reads
 * the country code from the logged user's stored location on every call and sends it as the
 * request location, so that location must be set before the first call. The reply then goes
 * through the same Request wrapping and body unwrapping. The item mapping is also the same, and a
 * missing items array gives an empty list.
 */
using Almenix.Core.Infrastructure.WebSocket;
using Functional.Maybe;
using SocialModule.Core.Infraestructure.Ranking.Users;
using SocialModule.Core.Infraestructure.Messages;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UsersRanking.Infrastructure.Services;
using UsersRanking.Presentation;

namespace SocialModule.Core.Infraestructure.Rankings.Players
{
    public class PlayerRankingLocalService : RankingService
    {
        private readonly MessageService messageService;
        private readonly RankingConnectionService connectionService;

        private const string RankingFromParamZero = "0";
        private readonly string RankingPageSize;
        /// <summary>
        /// This field is not readonly: every GetRanking call overwrites it, so it holds the country
        /// code sent with the latest request.
        /// </summary>
        private string RankingLocationParamLocal;

        public PlayerRankingLocalService(MessageService messageService, RankingConnectionService connectionService)
        {
            this.messageService = messageService;
            this.connectionService = connectionService;
            RankingPageSize = Configurations.RankingPageSize.ToString();
        }

        private IObservable<T> Send<T>(MessageDto message)
        {
            return messageService.Send<T>(new Request(message.GetType(), message)).Select(response => response.body);
        }

        public IObservable<IList<RankingItem>> GetRanking()
        {
            RankingLocationParamLocal = Configuration.UserConfigurations.LoggedUserLocation.CountryCode;
            return Send<UsersRankingDto>(new PlayerRankingRequestDto(RankingFromParamZero, RankingPageSize, RankingLocationParamLocal)).Select(ExtractUsersRanking);
        }

        public RankingConnectionService GetConnectionService()
        {
            return connectionService;
        }

        private static IList<RankingItem> ExtractUsersRanking(UsersRankingDto usersRankingDto)
        {
            return usersRankingDto.items.ToMaybe()
                .SelectOrElse(MapUserRankingList, () => new List<RankingItem>());
        }

        private static IList<RankingItem> MapUserRankingList(UserRankingDto[] userRankingDto)
        {
            return userRankingDto.Select(MapUserRanking).ToList();
        }

        private static RankingItem MapUserRanking(UserRankingDto userRankingDto)
        {
            // Every entry must have both a user and a clan. The logged-user flag comes from
            // comparing the entry's user id with LoggedUserId.
            return new RankingItem(userRankingDto.user.name, userRankingDto.clan.name, userRankingDto.user.score, IsLoggedUser(userRankingDto));
        }

        private static bool IsLoggedUser(UserRankingDto userRankingDto)
        {
            return Almenix.Core.Configurations.UserConfigurations.LoggedUserId.Equals(userRankingDto.user.id);
        }
    }
}
