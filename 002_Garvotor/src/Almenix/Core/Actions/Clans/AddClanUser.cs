/*
 * Asks the clan service to add a user to the given clan, unless the clan already has MaxMembers
 * members. In that case the returned observable fails with ClanIsFullException and the service is
 * never called. On success, each emitted value also publishes a new-clan event on the shared
 * subject.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using Almenix.Core.Exceptions;
using UniRx;

namespace Almenix.Core.Actions.Clans {
    public class AddClanUser {

        private const int MaxMembers = 50;

        private readonly ClanService clanService;
        private readonly Subject<ClanEvent> clanEventSubject;

        public AddClanUser(ClanService clanService, Subject<ClanEvent> clanEventSubject) {
            this.clanService = clanService;
            this.clanEventSubject = clanEventSubject;
        }

        public IObservable<Unit> Execute(Clan clan) {
            return IsClanFull(clan)
                ? Observable.Throw<Unit>(new ClanIsFullException())
                : clanService.AddClanUser(clan.Id)
                    .Do(_ => clanEventSubject.OnNext(ClanEvent.BuildFromNewClan(clan.Id, clan.ConversationId))); 
        }

        private static bool IsClanFull(Clan clan) {
            // The check is >=, so a clan with exactly 50 members already counts as full.
            return clan.GetMemberAmount() >= MaxMembers;
        }
    }
}
