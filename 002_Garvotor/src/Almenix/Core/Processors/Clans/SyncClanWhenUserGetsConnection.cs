/*
 * Reconciles the locally stored clan with the server's every time the connection comes up. A sync
 * reads the local clan, where an empty result becomes Maybe nothing, then fetches the remote clan
 * and picks one of three cases. If both exist, the local copy is replaced when the ids differ or
 * updated when the clans are not Equal. If only the remote exists, it is stored and the my-clan
 * screen opens. If the server reports CannotFindClanForUser, any local clan is removed and the
 * search screen opens. Other fetch errors are dropped.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Exceptions;
using Almenix.Core.Infrastructure.Connection;
using Commons.Extensions;
using Functional.Maybe;
using Almenix.Presentation.Navigations;
using UniRx;

namespace Almenix.Core.Processors.Clans
{
    public class SyncClanWhenUserGetsConnection : Startable
    {        
        private readonly MessagesService messagesService;
        private readonly GetRemoteClan getRemoteClan;
        private readonly UserClanRepository userClanRepository;
        private readonly Navigator navigator;
        private readonly Subject<ClanEvent> clanEventSubject;

        public SyncClanWhenUserGetsConnection(MessagesService messagesService, GetRemoteClan getRemoteClan, UserClanRepository userClanRepository, Subject<ClanEvent> clanEventSubject, Navigator navigator)
        {
            this.messagesService = messagesService;
            this.getRemoteClan = getRemoteClan;
            this.userClanRepository = userClanRepository;
            this.clanEventSubject = clanEventSubject;
            this.navigator = navigator;
        }
      
        public void Start()
        {
            // Only true values pass, so a disconnect does nothing. Every reconnect starts a new
            // sync.
            messagesService.GetConnectionObservable().Where(status => status).Subscribe(_ => DoSyncClan());
        }

        private void DoSyncClan()
        {
            // SwitchIfEmpty turns an empty repository result into one null so the chain still
            // runs, and ToMaybe turns that null into nothing. Example: an empty store leads to
            // nothing, and a clan returned by the server then goes to UserHasRemoteClanButNoLocal.
            userClanRepository.Get().SwitchIfEmpty(() => Observable.Return<Clan>(null)).Select(MaybeConvertions.ToMaybe).Subscribe(localClan =>
            {
                // The remote fetch starts only after the local value is known, so both are
                // available when the case is chosen.
                getRemoteClan.Execute().Subscribe(remoteClan =>
                {
                    localClan.Match(
                        theLocalCLan => { UserHasLocalAndRemoteClan(theLocalCLan, remoteClan); },
                        () => { UserHasRemoteClanButNoLocal(remoteClan); });
                }, exception =>
                {
                    // Any other exception type is ignored, and the local state stays as it was.
                    if (UserHasNoRemoteClanException(exception)) UserHasNoRemoteClan(localClan);
                });
            });
        }

        private void UserHasNoRemoteClan(Maybe<Clan> localClan)
        {
            // If there was no local clan either, nothing happens.
            localClan.Do(theLocalClan =>
            {
                userClanRepository.Remove();
                clanEventSubject.OnNext(ClanEvent.BuildFromLeaveClan());
                navigator.CreateSearchClanScreen("dashboard");
            });
        }

        private void UserHasRemoteClanButNoLocal(Clan remoteClan)
        {
            // The screen opens only when Put emits. The new-clan event below is sent right away
            // and does not wait for that.
            userClanRepository.Put(remoteClan)
                .Subscribe(_ => { navigator.CreateMyClanScreen(remoteClan); });
            clanEventSubject.OnNext(ClanEvent.BuildFromNewClan(remoteClan.Id, remoteClan.ConversationId));
        }

        private void UserHasLocalAndRemoteClan(Clan theLocalClan, Clan remoteClan)
        {
            // Different ids mean the user moved to another clan, which needs a full replace rather
            // than an update.
            if (UserChangedHisClan(theLocalClan, remoteClan))
            {
                userClanRepository.Remove();
                userClanRepository.Put(remoteClan)
                    .Subscribe(_ => { navigator.CreateMyClanScreen(remoteClan); });
                // The leave event is sent before the new-clan event, so listeners drop the old
                // clan before adopting the new one.
                clanEventSubject.OnNext(ClanEvent.BuildFromLeaveClan());
                clanEventSubject.OnNext(ClanEvent.BuildFromNewClan(remoteClan.Id, remoteClan.ConversationId));
            }
            else if (UserRemoteClanHasUpdated(theLocalClan, remoteClan))
            {
                userClanRepository.Put(remoteClan);
                clanEventSubject.OnNext(ClanJustUpdatedEvent.Create(remoteClan));
            }

        }

        private static bool UserChangedHisClan(Clan theLocalClan, Clan remoteClan)
        {
            return !theLocalClan.Id.Equals(remoteClan.Id);
        }

        private static bool UserRemoteClanHasUpdated(Clan theLocalClan, Clan remoteClan)
        {
            // The result depends entirely on Clan's own Equals to decide whether anything changed.
            return !theLocalClan.Equals(remoteClan);
        }

        private static bool UserHasNoRemoteClanException(Exception e)
        {
            return e is CannotFindClanForUser;
        }

    }
}
