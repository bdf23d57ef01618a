/*
 * Passes the clan id and target user id unchanged to the clan service's RemoveClanUser and returns
 * its Unit observable as is.
 */
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class ExpelClanUser {
    readonly Domain.Clans.Service.ClanService clanService;

    public ExpelClanUser(Domain.Clans.Service.ClanService clanService) {
      this.clanService = clanService;
    }

    public IObservable<Unit> Execute(string clanId, string targetUserId) =>
      clanService.RemoveClanUser(clanId, targetUserId);
  }
}
