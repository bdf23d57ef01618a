/*
 * Carries out clan operations through the injected MessagesService: each method builds a message
 * DTO, sends it with the reply type it expects, and reshapes the reply into domain types. Single
 * results are cast to ClanModel or OnlineUsers, list replies are flattened and gathered into one
 * list, and commands that need no reply are reduced to Unit. FindUserClan and AddClanUser fill the
 * user field with the logged-in user id from UserConfigurations.
 */
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Rankings;
using Almenix.Core.Domain.Clans.Service;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Core.Infrastructure.Clans.Rankings;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.WebSocket;
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Almenix.Core.Infrastructure.Clans
{
    public class WebSocketClanService : ClanService
    {
        private readonly MessagesService messagesesService;

        public WebSocketClanService(MessagesService messagesesService)
        {
            this.messagesesService = messagesesService;
        }

        public IObservable<ClanModel> CreateClan(CreateClanRequest clanRequest)
        {
            // The as cast gives null, not an error, if the reply DTO does not implement ClanModel.
            return Send<ClanDTO>(CreateClanDto.With(clanRequest))
                .Select(dto => dto as ClanModel);
        }

        public IObservable<Unit> UpdateClan(CreateClanRequest clanRequest)
        {
            // The reply is read as a plain object and dropped; only completion or error matters.
            return Send<object>(UpdateClanDTO.With(clanRequest)).AsUnitObservable();
        }

        public IObservable<ClanModel> FindUserClan()
        {
            return Send<InfoClanDto>(QueryClanDTO.With(UserConfigurations.LoggedUserId))
                .Select(dto => dto as ClanModel);
        }

        public IObservable<ClanModel> FindClanById(string id)
        {
            return Send<InfoClanDto>(QueryClanByIdMessageDto.With(id))
                .Select(dto => dto as ClanModel);
        }

        public IObservable<IList<ClanModel>> SearchClan(SearchCondition condition)
        {
            // The items array is flattened into single emissions and ToList gathers them again, so
            // one list is emitted once the reply stream completes.
            return messagesesService.Send<SearchClanItemsDto>(SearchClanMessageDto.With(condition))
                .Select(dto => dto.items)
                .SelectMany(UniRx.Observable.ToObservable)
                .Select(dto => dto as ClanModel)
                .ToList();
        }

        public IObservable<IList<ClanModel>> GetClansRanking(Maybe<string> countryCode)
        {
            return Send<SearchClanItemsDto>(SearchClanForRankingMessageDTO.With(GetRankingCondition(countryCode)))
                .Select(dto => dto.items)
                .SelectMany(UniRx.Observable.ToObservable)
                .Select(dto => dto as ClanModel)
                .ToList();
        }

        public IObservable<OnlineUsers> GetOnlineMembers(string clanId)
        {
            return Send<OnlineMembersDTO>(QueryOnlineMembersMessageDTO.With(clanId))
                .Select(dto => dto as OnlineUsers);
        }

        public IObservable<IList<UserRanking>> GetUsersRanking()
        {
            return Send<UsersRankingDto>(new GetUsersRankingMessageDto("0", 200.ToString(), "gx"))
                .Select(ExtractUsersRanking);
        }

        private IList<UserRanking> ExtractUsersRanking(UsersRankingDto usersRankingDto)
        {
            // A null items array yields an empty list, so no mapping is attempted.
            return usersRankingDto.items.ToMaybe()
                .SelectOrElse(MapUserRanking, () => new List<UserRanking>());
        }

        private static IList<UserRanking> MapUserRanking(UserRankingDto[] userRankingDto)
        {
            // Score arrives as text, and long.Parse throws on anything that is not a whole number
            // in range; for example, "1200" becomes 1200.
            return userRankingDto
                .Select(dto => new UserRanking
                {
                    Id = dto.user.id,
                    Name = dto.user.name,
                    Location = dto.user.location,
                    Score = long.Parse(dto.user.score),
                    ClanId = dto.clan.id,
                    ClanName = dto.clan.name
                })
                .ToList();
        }

        private static SearchCondition GetRankingCondition(Maybe<string> countryCode)
        {
            // With no country code the location is an empty string. Paging always starts at "0"
            // and asks for Configuration.RankingClanPageSize items, while name, type and members
            // stay null.
            return new SearchCondition
            {
                location = countryCode.OrElse(string.Empty),
                from = "0",
                size = Configuration.RankingClanPageSize.ToString()
            };
        }

        public IObservable<Unit> AddClanUser(string clanId)
        {
            // Adds the logged-in user, whereas RemoveClanUser takes any target user id.
            return Send<object>(AddClanUserMessageDto.With(clanId, UserConfigurations.LoggedUserId)).AsUnitObservable();
        }

        public IObservable<Unit> RemoveClanUser(string clanId, string targetUserId)
        {
            return Send<object>(RemoveClanUserMessageDto.With(clanId, targetUserId)).AsUnitObservable();
        }

        /// <summary>
        /// Most calls go through this method; SearchClan calls messagesesService directly with the
        /// same effect.
        /// </summary>
        private IObservable<T> Send<T>(MessageDto message)
        {
            return messagesesService.Send<T>(message);
        }
    }
}
