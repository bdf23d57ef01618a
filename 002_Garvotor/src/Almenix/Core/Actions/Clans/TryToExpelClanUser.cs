/*
 * Expels a member from the user's clan after an OK/Cancel popup. It re-fetches the clan by id
 * before the expel. On success it publishes a clan-updated event, a kick-out analytics event and a
 * toast. Any error in the chain shows an error popup and re-fetches the clan by id. Execute
 * subscribes the chain itself, so callers get nothing to observe, and each call opens a new popup.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Presentation.Navigations;
using Commons.Extensions;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using static Almenix.Core.Domain.Clans.RoleExtensions;
using static Almenix.Core.Domain.Clans.ClanJustUpdatedEvent;

namespace Almenix.Core.Actions.Clans
{
    public class TryToExpelClanUser
    {
        /// <summary>
        /// Passed to ShowToast as the toast's duration.
        /// </summary>
        private const int ToastDueTime = 2000;

        private readonly Navigator navigator;

        private readonly I18nTexts i18NTexts;

        private readonly ExpelClanUser expelClanUser;

        private readonly Subject<AnalyticsEvent> analyticsSubject;

        private readonly GetClanById getClanById;

        private readonly IObserver<ClanEvent> clanEventObserver;

        private readonly UserClanRepository clanRepository;


        public TryToExpelClanUser(Navigator navigator,
                                  I18nTexts i18NTexts,
                                  ExpelClanUser expelClanUser,
                                  Subject<AnalyticsEvent> analyticsSubject,
                                  GetClanById getClanById,
                                  IObserver<ClanEvent> clanEventObserver,
                                  UserClanRepository clanRepository)
        {
            this.navigator = navigator;
            this.i18NTexts = i18NTexts;
            this.expelClanUser = expelClanUser;
            this.analyticsSubject = analyticsSubject;
            this.getClanById = getClanById;
            this.clanEventObserver = clanEventObserver;
            this.clanRepository = clanRepository;
        }

        /// <summary>
        /// Only a Confirmed popup event continues, so a cancel stops the chain there. The result
        /// selector of the last SelectMany replaces the expel's Unit with the clan fetched by id,
        /// so DoOnSuccess receives that server-side clan rather than the repository's local copy.
        /// </summary>
        public void Execute(Member member)
        {
            ObserveExpelConfirmation(member)
                .SelectMany(_ => this.clanRepository.Get())
                .SelectMany<Clan, Clan>(localClan => getClanById.Execute(localClan.Id))
                .SelectMany(clan => expelClanUser.Execute(clan.Id, member.Id), (clan, unit) => clan)
                .Subscribe(clan => DoOnSuccess(member, clan), exception => DoOnError(member));
        }


        private IObservable<PopupEvent> ObserveExpelConfirmation(Member member)
        {
            return navigator.ShowMessagePopupOkCancel(i18NTexts.GetText("TID_clan_expel"), i18NTexts.GetText("TID_clan_expel_question", member.Name))
                .Where(popupEvent => popupEvent.Equals(PopupEvent.Confirmed));
        }
        

        /// <summary>
        /// The member argument is not used. The bare Subscribe only triggers the re-fetch by id,
        /// and its result is dropped here.
        /// </summary>
        private void DoOnError(Member member)
        {
            navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_unable_to_complete"));
            clanRepository.Get().SelectMany(localClan => getClanById.Execute(localClan.Id)).Subscribe();
        }


        private void DoOnSuccess(Member member, Clan clan)
        {
            // Create wraps the clan that RemoveMember returns in a clan-updated event for whoever
            // listens on clanEventObserver.
            clanEventObserver.OnNext(Create(clan.RemoveMember(member.Id)));
            // A missing ranking position is reported as -1, and a missing role as an empty string.
            analyticsSubject.OnNext(ConversionLeaveClanAnalyticsEvent.FromKickOut(clan.GetMemberAmount(),
                                    clan.GetRankingPositionFor(member.Id).OrElse(-1),
                                    clan.GetMemberRole(member.Id).Select(_ => _.ToRoleString()).OrElse(string.Empty)));
            navigator.ShowToast(i18NTexts.GetText("TID_clan_user_expelled", new object[] { member.Name }), ToastDueTime);
        }
    }
}
