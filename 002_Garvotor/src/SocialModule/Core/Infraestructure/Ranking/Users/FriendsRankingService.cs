/*
 * Fetches the friends ranking through the shared message service and maps it into RankingItem
 * values for display. It sends the ranking request and unwraps the reply body. It then maps each
 * entry to a RankingItem and flags the entry whose user id equals the logged user id. A reply with
 * no items array gives an empty list. Connection state is not used here; it is only handed out
 * through GetConnectionService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using UniRx;
using Functional.Maybe;
using SocialModule.Core.Infraestructure.Messages;
using UsersRanking.Infrastructure.Services;
using UsersRanking.Presentation;

namespace SocialModule.Core.Infraestructure.Ranking.Users
{
    public class FriendsRankingService : RankingService
    {
        private readonly MessageService messageService;
        private readonly RankingConnectionService connectionService;


        public FriendsRankingService(MessageService messageService, RankingConnectionService connectionService)
        {
            this.messageService = messageService;
            this.connectionService = connectionService;
        }

        /// <summary>
        /// Unlike ItemRequestMessagesService.Send, errors are not mapped, so a validation failure
        /// reaches the subscriber as a plain ServerValidationException.
        /// </summary>
        private IObservable<T> Send<T>(Almenix.Core.Infrastructure.WebSocket.MessageDto message)
        {
            return messageService.Send<T>(new Request(message.GetType(), message))
                .Select((Response<T> response) => response.body);
        }

        public IObservable<IList<RankingItem>> GetRanking()
        {
            return Send<UsersRankingDto>(new FriendsRankingRequestDto())
                .Select(ExtractUsersRanking);
        }

        public RankingConnectionService GetConnectionService()
        {
            return connectionService;
        }

        private static IList<RankingItem> ExtractUsersRanking(UsersRankingDto usersRankingDto)
        {
            // A null items array becomes an empty Maybe, which SelectOrElse turns into a new empty
            // list instead of mapping.
            Maybe<UserRankingDto[]> usersRankingDtoMaybe =
                MaybeConvertions.ToMaybe(usersRankingDto.items);

            Func<UserRankingDto[], IList<RankingItem>> mapUserRankingList = MapUserRankingList;
            Func<IList<RankingItem>> emptyList = () => new List<RankingItem>();

            return usersRankingDtoMaybe.SelectOrElse(mapUserRankingList, emptyList);
        }

        private static IList<RankingItem> MapUserRankingList(UserRankingDto[] userRankingDto)
        {
            return userRankingDto.Select(MapUserRanking).ToList();
        }

        private static RankingItem MapUserRanking(UserRankingDto userRankingDto)
        {
            // Reads the user and clan of each entry directly, so an entry with a null user or clan
            // throws NullReferenceException during mapping.
            return new RankingItem(userRankingDto.user.name, userRankingDto.clan.name, userRankingDto.user.score,
                IsLoggedUser(userRankingDto));
        }

        private static bool IsLoggedUser(UserRankingDto userRankingDto)
        {
            // Compares against the globally configured logged user id; the ranking reply itself
            // does not mark the current user.
            var isLoggedUser = UserConfigurations.LoggedUserId.Equals(userRankingDto.user.id);
            return isLoggedUser;
        }
    }
}
