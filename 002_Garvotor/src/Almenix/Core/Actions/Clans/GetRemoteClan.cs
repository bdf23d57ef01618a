/*
 * Fetches the user clan from the server through the clan service's FindUserClan and maps it into a
 * domain Clan. It pushes the member count to the total-members subject, as GetLocalClan does for
 * the stored copy. The result is not stored.
 */
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetRemoteClan {
    readonly Domain.Clans.Service.ClanService clanService;
    readonly MapClan mapClan;
    readonly Subject<int> totalMembersSubject;

    public GetRemoteClan(Domain.Clans.Service.ClanService clanService, MapClan mapClan,
                          Subject<int> totalMembersSubject) {
      this.clanService = clanService;
      this.mapClan = mapClan;
      this.totalMembersSubject = totalMembersSubject;
    }

    public IObservable<Domain.Clans.Clan> Execute() =>
      clanService.FindUserClan()
        .SelectMany(dto => mapClan.Execute(dto))
        .Do(clan => totalMembersSubject.OnNext(clan.GetMemberAmount()));
  }
}
