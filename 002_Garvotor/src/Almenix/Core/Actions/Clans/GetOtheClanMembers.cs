/*
 * Returns a function that builds a fresh query for the ids of local clan members other than the
 * logged-in user. Each call of that function rechecks HasLocalClan. When it reports false, nothing
 * is emitted; otherwise the local clan is read and filtered.
 */
using System;
using System.Linq;
using Almenix.Core.Configurations;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetOtheClanMembers {
    readonly HasLocalClan hasLocalClan;
    readonly GetLocalClan getLocalClan;

    public GetOtheClanMembers(HasLocalClan hasLocalClan, GetLocalClan getLocalClan) {
      this.hasLocalClan = hasLocalClan;
      this.getLocalClan = getLocalClan;
    }

    public Func<IObservable<string[]>> Execute() =>
      () => hasLocalClan.Execute()
        .Where(hasClan => hasClan)
        .SelectMany(_ => getLocalClan.Execute())
        .Select(clan => clan.Members.Where(member => UserConfigurations.LoggedUserId != member.Id))
        .Select(otherMembers => otherMembers.Select(member => member.Id).ToArray());
  }
}
