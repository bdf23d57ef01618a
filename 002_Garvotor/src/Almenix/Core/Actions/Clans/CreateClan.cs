/*
 * Creates a clan through the clan service and maps the returned model into a domain Clan, which
 * pulls in the country and emblem lookups. Each mapped clan is announced as a new clan on the
 * shared event subject, with its id and conversation id. The clan is then handed to the user clan
 * repository's Put. The event is pushed before Put is called.
 */
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class CreateClan {
    readonly Domain.Clans.Service.ClanService clanService;
    readonly MapClan mapClan;
    readonly Subject<Domain.Clans.ClanEvent> clanEventSubject;
    readonly Domain.Clans.UserClanRepository userClanRepository;

    public CreateClan(Domain.Clans.Service.ClanService clanService, 
                       Domain.Clans.UserClanRepository userClanRepository,
                       MapClan mapClan,
                        Subject<Domain.Clans.ClanEvent> clanEventSubject) {
      this.clanService = clanService;
      this.mapClan = mapClan;
      this.clanEventSubject = clanEventSubject;
      this.userClanRepository = userClanRepository; 
    }

    public virtual IObservable<Domain.Clans.Clan> Execute(Domain.Clans.CreateClanRequest request) =>
      clanService.CreateClan(request)
        .SelectMany(model => mapClan.Execute(model))
        .Do(clan => clanEventSubject.OnNext(Domain.Clans.ClanEvent.BuildFromNewClan(clan.Id, clan.ConversationId)))
        .Do(clan => userClanRepository.Put(clan));
  }
}
