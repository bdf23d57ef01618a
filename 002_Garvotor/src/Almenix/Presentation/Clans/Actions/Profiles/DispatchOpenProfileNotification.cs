/*
 * Opens a member's profile by pushing a UserInfoDto, which pairs the given member id and name with
 * the clan from UserClanRepository, onto a shared subject that other code observes.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.Dto;
using UniRx;

namespace Almenix.Presentation.Clans.Actions.Profiles
{
    public class DispatchOpenProfileNotification
    {
        private readonly Subject<UserInfoDto> userInfoSubject;
        private readonly UserClanRepository clanRepository;

        public DispatchOpenProfileNotification(Subject<UserInfoDto> userInfoSubject,
            UserClanRepository clanRepository)
        {
            this.userInfoSubject = userInfoSubject;
            this.clanRepository = clanRepository;
        }

        public void Execute(string memberId, string memberName)
        {
            // Each call opens a new subscription that is not kept. Every clan Get emits produces
            // one notification, and nothing is sent if Get emits none.
            clanRepository
                .Get()
                .Subscribe(clan => userInfoSubject.OnNext(
                    new UserInfoDto(memberId, memberName, clan.Id, clan.Name)));
        }
    }
}
