/*
 * Fetches a clan by id from the clan service and maps the model into a domain Clan. It then
 * publishes a clan-just-updated event on the shared subject for each mapped clan. Unlike
 * CreateClan, it does not touch the user clan repository.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetClanById {
    readonly ClanService clanService;
    readonly MapClan mapClan;
    readonly Subject<ClanEvent> clanEventSubject;

    public GetClanById(ClanService clanService, MapClan mapClan, Subject<ClanEvent> clanEventSubject) {
      this.clanService = clanService;
      this.mapClan = mapClan;
      this.clanEventSubject = clanEventSubject;
    }

    public virtual IObservable<Clan> Execute(string id) =>
      clanService.FindClanById(id)
        .SelectMany(model => mapClan.Execute(model))
        .Do(clan => clanEventSubject.OnNext(ClanJustUpdatedEvent.Create(clan)));
  }
}
