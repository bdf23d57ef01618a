/*
 * Fetches the first page of the player ranking for a location and turns it into RankingItem rows.
 * Send wraps a DTO in a Request tagged with the DTO's runtime type and maps each response to its
 * typed body. GetRanking always asks from index "0" with the configured page size.
 * ExtractUsersRanking then maps each entry, giving an empty list when the response has no items
 * array. Each row's logged-user flag comes from comparing its user id with the logged user's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using SocialModule.Core.Infraestructure.Messages;
using UsersRanking.Core.Domain;
using Functional.Maybe;
using SocialModule.Core.Infraestructure.Ranking.Users;
using UniRx;

namespace SocialModule.Core.Infraestructure.Rankings.Players
{
    public class PlayerRankingService : RankingService
    {
        private readonly MessageService messageService;
        private const string RankingFromParamZero = "0";
        /// <summary>
        /// Read once in the constructor and kept as a string, so later changes to the configured
        /// size don't reach an existing instance.
        /// </summary>
        private readonly string RankingPageSize;

        public PlayerRankingService(MessageService messageService)
        {
            this.messageService = messageService;
            RankingPageSize = Configurations.RankingPageSize.ToString();
        }

        private IObservable<T> Send<T>(Almenix.Core.Infrastructure.WebSocket.MessageDto message)
        {
            return messageService.Send<T>(new Request(message.GetType(), message)).Select(response => response.body);
        }

        public IObservable<IList<RankingItem>> GetRanking(string location)
        {
            // The start index is fixed at zero, so only the first page of at most RankingPageSize
            // entries is ever requested.
            return Send<UsersRankingDto>(new PlayerRankingRequestDto(RankingFromParamZero, RankingPageSize, location))
                .Select(ExtractUsersRanking);
        }

        private static IList<RankingItem> ExtractUsersRanking(UsersRankingDto usersRankingDto)
        {
            Maybe<UserRankingDto[]> items = usersRankingDto.items.ToMaybe();
            // A null items array becomes Nothing, which yields an empty list instead of an error.
            return items.SelectOrElse(MapUserRankingList, () => new List<RankingItem>());
        }

        private static IList<RankingItem> MapUserRankingList(UserRankingDto[] userRankingDto)
        {
            return userRankingDto.Select(MapUserRanking).ToList();
        }

        /// <summary>
        /// The primary score must be a numeric string; long.Parse throws on a missing or
        /// non-numeric score, and only the secondary score has a fallback.
        /// </summary>
        private static RankingItem MapUserRanking(UserRankingDto userRankingDto)
        {
            // The user and clan of each entry are read without null checks; an entry without a secondary score has 0.
            return new RankingItem(userRankingDto.user.name, userRankingDto.clan.name, long.Parse(userRankingDto.user.score), long.Parse(userRankingDto.user.secondaryScore ?? "0"), IsLoggedUser(userRankingDto));
        }

        private static bool IsLoggedUser(UserRankingDto userRankingDto)
        {
            // Compares the logged user's id with the entry's user id, flagging the current
            // player's own row.
            return UserConfigurations.LoggedUserId.Equals(userRankingDto.user.id);
        }
    }
}
