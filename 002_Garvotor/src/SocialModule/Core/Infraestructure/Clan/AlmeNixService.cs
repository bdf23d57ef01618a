/*
 * Wraps the static AlmeNix clan module as the social module's ClanService. Init builds AlmeNix
 * from the messages service and the shared Configurations, and most other members pass straight
 * through to AlmeNix statics. The only instance state besides the messages service is the
 * lifecycle returned by AddToParent, which OnVisible and OnInvisible act on. Raw clan events are
 * filtered to joins, leaves and expulsions, then mapped either to the social module's clan events
 * or to a membership flag.
 */
using System;
using System.Collections.Generic;
using Almenix.Core;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Presentation.Clans.Dto;
using Almenix.Presentation.Navigations;
using Functional.Maybe;
using SocialModule.Core.Domain.Clan;
using UniRx;
using UnityEngine;
using AnalyticsEvent = SocialModule.Core.Domain.Events.AnalyticsEvent;
using ClanEvent = SocialModule.Core.Domain.Clan.ClanEvent;

namespace SocialModule.Core.Infraestructure.Clan
{
    /// <summary>
    /// The clan service over the AlmeNix clan module.
    /// </summary>
    public class AlmeNixService : ClanService
    {
        private readonly MessagesService messagesService;
        private Maybe<AlmenixLifeCycle> lifeCycle = Maybe<AlmenixLifeCycle>.Nothing;

        public AlmeNixService(MessagesService messagesService)
        {
            this.messagesService = messagesService;
        }

        public void Init()
        {
            // The builder gets the same messages service this instance was constructed with, so
            // the clan module talks to the server through the AlmeNixMessagesService adapter when
            // that is what was passed in.
            var almeNix = AlmeNix.Builder().MessageService(messagesService).LogState(Configurations.LogState);
            // MatchRequest and AsyncMatch are optional settings; the builder is only given one
            // when Configurations holds it. almeNix.Init comes last so the built module sees every
            // setting.
            Configurations.MatchRequest.Do(matchRequest => almeNix.MatchRequest(matchRequest));
            Configurations.AsyncMatch.Do(asyncMatch => almeNix.AsyncMatch(asyncMatch));
            almeNix.Init();
        }

        public IObservable<string> GetClanConversationId()
        {
            // Emits one conversation id for each clan GetUserClan emits. If GetUserClan completes
            // without a clan, this emits nothing, so callers such as the chat tab supply their own
            // default.
            return AlmeNix.GetUserClan().Select(clan => clan.ConversationId);
        }

        public void AddToParent(Transform transform)
        {
            // Stored so OnVisible and OnInvisible can reach the screen; a second call replaces the
            // earlier lifecycle. A null result becomes Nothing, which turns those calls into
            // no-ops.
            lifeCycle = AlmeNix.AddToParent(transform).ToMaybe();
        }

        /// <summary>
        /// Joining a clan (created or found) and leaving it (or being expelled) as the social
        /// module's clan events; updates of the same clan are not passed on.
        /// </summary>
        public IObservable<ClanEvent> ObserveClanEvents()
        {
            // An expulsion is reported the same way as a leave, because CreateFromLeaveClan
            // carries no conversation id.
            return AlmeNix.ObserveClanEvents()
                .Where(clanEvent => clanEvent.IsNewClan() || clanEvent.IsLeaveClan() || clanEvent.IsExpelClan())
                .Select(clanEvent => clanEvent.IsNewClan()
                    ? ClanEvent.CreateFromNewClan(clanEvent.GetConversationId())
                    : ClanEvent.CreateFromLeaveClan());
        }

        public IObservable<UserInfoDto> ObserveUserClick()
        {
            return AlmeNix.ObserveUserClick();
        }

        public void Disconnect()
        {
            AlmeNix.OnLogout();
        }

        public IObservable<bool> IsUserAClanMember()
        {
            // Traced: a user with a clan gets one clan, which becomes true, and Take(1) completes.
            // A user without one gets an empty completion, which DefaultIfEmpty turns into false.
            // Either way the subscriber receives exactly one value, once GetUserClan emits or
            // completes.
            return AlmeNix.GetUserClan().Select(_ => true).DefaultIfEmpty(false).Take(1);
        }

        public void SetPopupContainer(Transform popupContainer)
        {
            AlmeNix.SetPopupContainer(popupContainer);
        }

        public void RemovePopupContainer()
        {
            AlmeNix.RemovePopupContainer();
        }

        public void OnVisible(string referral)
        {
            // Does nothing until AddToParent has stored a lifecycle.
            lifeCycle.Do(screen => screen.OnResume(referral));
        }

        public void OnInvisible()
        {
            lifeCycle.Do(screen => screen.OnPause());
        }

        public IObservable<AnalyticsEvent> ObserveClanAnalyticsEvents()
        {
            // The cast to the interface is what types the stream as IObservable<AnalyticsEvent>
            // rather than IObservable<ClanAnalyticsEvent>.
            return AlmeNix.ObserveClanAnalyticsEvents().Select(clanEvent => (AnalyticsEvent) new ClanAnalyticsEvent(clanEvent));
        }

        public IObservable<MatchRequestAcceptedEvent> ObserveMatchRequestAcceptedEvents()
        {
            return AlmeNix.ObserveMatchRequestEvents();
        }

        public IObservable<bool> ObserveUserHasClanUpdates()
        {
            // Uses the same filter as ObserveClanEvents: joining yields true, leaving or expulsion
            // yields false, and updates to the same clan yield nothing.
            return AlmeNix.ObserveClanEvents()
                .Where(clanEvent => clanEvent.IsNewClan() || clanEvent.IsLeaveClan() || clanEvent.IsExpelClan())
                .Select(clanEvent => clanEvent.IsNewClan());
        }

        public void SetConnectedUserId(string userId)
        {
            AlmeNix.SetLoggedUserId(userId);
        }

        public void SetConnectedUsername(string username)
        {
            AlmeNix.SetLoggedUsername(username);
        }

        public Func<IObservable<string[]>> GetOtherClanMembersObservable()
        {
            // Returns the function itself, not a stream; each caller invokes it to get the
            // members.
            return AlmeNix.GetOtherClanMembersObservable();
        }

        public IObservable<Almenix.Core.Domain.Clans.Clan> GetUserClan()
        {
            return AlmeNix.GetUserClan();
        }

        public IObservable<string> ObserveInviteUsers()
        {
            return AlmeNix.GetInviteUserObservable();
        }

        public void ShowClanInfo(string clanId, string referral)
        {
            AlmeNix.ShowClanInfo(clanId, referral);
        }

        public Navigator ProvideNavigator()
        {
            return AlmeNix.ProvideNavigator();
        }

        public FeatureToggle ProvideFeatureToggle()
        {
            return AlmeNix.ProvideFeatureToggle();
        }

        public void SetCustomMemberContextMenuItems(Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItems)
        {
            AlmeNix.SetCustomMemberContextMenuItems(customMemberContextMenuItems);
        }

        public void SetUserLocation(string location)
        {
            AlmeNix.SetUserLocation(location);
        }

        public void EnableUserProfileNavigation()
        {
            AlmeNix.EnableUserProfileNavigation();
        }

        public IObservable<Sprite> GetClanEmblem()
        {
            return AlmeNix.GetClanEmblem();
        }
    }
}
