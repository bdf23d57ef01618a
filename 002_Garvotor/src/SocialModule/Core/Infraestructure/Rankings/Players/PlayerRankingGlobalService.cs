/*
 * Fetches the first page of the global player ranking over the message service and turns the reply
 * into RankingItem objects. GetRanking builds a request with offset "0", the configured page size
 * and an empty location. Send wraps that request in a Request tagged with the message's own type
 * name and unwraps the response body. ExtractUsersRanking then maps each entry and flags the one
 * whose user id equals the logged user's id.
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
    public class PlayerRankingGlobalService : RankingService
    {
        private readonly MessageService messageService;
        private readonly RankingConnectionService connectionService;

        private const string RankingFromParamZero = "0";
        private readonly string RankingPageSize;
        private const string RankingLocationParamGlobal = "";

        public PlayerRankingGlobalService(MessageService messageService, RankingConnectionService connectionService)
        {
            this.messageService = messageService;
            this.connectionService = connectionService;
            // The page size is read only here, so if Configurations changes it after construction,
            // this instance keeps sending the old size.
            RankingPageSize = Configurations.RankingPageSize.ToString();
        }

        private IObservable<T> Send<T>(MessageDto message)
        {
            // message.GetType() here is the string override on the DTO, for example
            // "getUsersRanking", and not the CLR type.
            return messageService.Send<T>(new Request(message.GetType(), message)).Select(response => response.body);
        }

        public IObservable<IList<RankingItem>> GetRanking()
        {
            return Send<UsersRankingDto>(new PlayerRankingRequestDto(RankingFromParamZero, RankingPageSize, RankingLocationParamGlobal)).Select(ExtractUsersRanking);
        }

        public RankingConnectionService GetConnectionService()
        {
            return connectionService;
        }

        private static IList<RankingItem> ExtractUsersRanking(UsersRankingDto usersRankingDto)
        {
            // A null items array yields an empty list, so the stream does not fail.
            return usersRankingDto.items.ToMaybe()
                .SelectOrElse(MapUserRankingList, () => new List<RankingItem>());
        }

        private static IList<RankingItem> MapUserRankingList(UserRankingDto[] userRankingDto)
        {
            return userRankingDto.Select(MapUserRanking).ToList();
        }

        private static RankingItem MapUserRanking(UserRankingDto userRankingDto)
        {
            // Every entry must carry both a user and a clan. The score string is passed on without
            // parsing, and the last argument comes from the id comparison in IsLoggedUser.
            return new RankingItem(userRankingDto.user.name, userRankingDto.clan.name, userRankingDto.user.score, IsLoggedUser(userRankingDto));
        }

        private static bool IsLoggedUser(UserRankingDto userRankingDto)
        {
            return Almenix.Core.Configurations.UserConfigurations.LoggedUserId.Equals(userRankingDto.user.id);
        }
    }
}
