/*
 * Delegates to the clan service for the online users of the given clan. ClanOnlineMembersWatcher
 * calls it on every polling tick.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetOnlineMembers {
    readonly ClanService clanService;

    public GetOnlineMembers(ClanService clanService) {
      this.clanService = clanService;
    }

    public virtual IObservable<OnlineUsers> Execute(string clanId) => clanService.GetOnlineMembers(clanId);
  }
}
