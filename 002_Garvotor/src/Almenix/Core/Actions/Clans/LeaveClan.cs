/*
 * Removes the logged-in user from a clan on the server. On success it clears the local clan and
 * publishes a leave-clan event.
 */
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using Almenix.Core.Exceptions;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class LeaveClan {
    readonly ClanService clanService;
    readonly UserClanRepository userClanRepository;
    readonly Subject<ClanEvent> provideClanSubject;

    public LeaveClan(ClanService clanService, UserClanRepository userClanRepository,
                      Subject<ClanEvent> provideClanSubject) {
      this.clanService = clanService;
      this.userClanRepository = userClanRepository;
      this.provideClanSubject = provideClanSubject;
    }

    /// <summary>
    /// A UserIsNotAMemberException is treated as already having left. The local clan is still
    /// cleared, the event is still sent, and the error is swallowed. Any other error skips
    /// RemoveLocalClan and reaches the subscriber.
    /// </summary>
    public IObservable<Unit> Execute(string clanId) =>
      clanService.RemoveClanUser(clanId, UserConfigurations.LoggedUserId)
        .Do(clan => RemoveLocalClan())
        .CatchIgnore((UserIsNotAMemberException e) => RemoveLocalClan());

    void RemoveLocalClan() {
      userClanRepository.Remove();
      provideClanSubject.OnNext(ClanEvent.BuildFromLeaveClan());
    }
  }
}
