/*
 * Loads the user clan from the server through GetRemoteClan, which also updates the member count.
 * It then announces the clan on the event subject with the same new-clan event that CreateClan
 * sends.
 */
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class RestoreRemoteClan {
    readonly GetRemoteClan getRemoteClan;
    readonly Subject<ClanEvent> clanEventSubject;

    public RestoreRemoteClan(GetRemoteClan getRemoteClan, Subject<ClanEvent> clanEventSubject) {
      this.getRemoteClan = getRemoteClan;
      this.clanEventSubject = clanEventSubject;
    }

    public IObservable<Domain.Clans.Clan> Execute() =>
      getRemoteClan.Execute()
        .Do(clan => clanEventSubject.OnNext(ClanEvent.BuildFromNewClan(clan.Id, clan.ConversationId)));
  }
}
