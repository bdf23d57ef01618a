/*
 * Facade of the clan feature. Init prepares it, the connected user id, username and location are
 * set on it, and OnVisible with a referral and OnInvisible report visibility. It exposes
 * observables for the clan conversation id, membership, clan events and updates, user clicks,
 * analytics, accepted match requests, invited users, the user's clan and its emblem. Callers
 * attach it under a Transform, set or remove a popup container, supply custom member menu items,
 * and can show a clan's info. It also hands out its Navigator and FeatureToggle.
 */
using System;
using Quadevel.Core.Domain;
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using SocialModule.Core.Domain;
using Almenix.Core.Domain.FeatureToggles;
using SocialModule.Core.Domain.Events;
using Functional.Maybe;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Clans.Dto;
using SocialModule.Core.Domain.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using Quadevel.Core.Utils;
using Almenix.Core.Domain.Clans;
using Quadevel.Core.Domain.Events;
using System.Collections;
using Quadevel.Core.Domain.Contacts;

namespace SocialModule.Core.Domain.Clan
{
    public interface ClanService
    {
        IObservable<string> GetClanConversationId();
        void Init();
        void AddToParent(Transform transform);
        IObservable<ClanEvent> ObserveClanEvents();
        IObservable<UserInfoDto> ObserveUserClick();
        void Disconnect();
        IObservable<bool> IsUserAClanMember();
        void SetPopupContainer(Transform popupContainer);
        void RemovePopupContainer();
        void OnVisible(string referral);
        void OnInvisible();
        IObservable<SocialModule.Core.Domain.Events.AnalyticsEvent> ObserveClanAnalyticsEvents();
        IObservable<MatchRequestAcceptedEvent> ObserveMatchRequestAcceptedEvents();
        IObservable<bool> ObserveUserHasClanUpdates();
        void SetConnectedUserId(string userId);
        void SetConnectedUsername(string username);
        /// <summary>
        /// Returns a function that produces the observable, not the observable itself.
        /// </summary>
        Func<IObservable<string[]>> GetOtherClanMembersObservable();
        IObservable<Almenix.Core.Domain.Clans.Clan> GetUserClan();
        IObservable<string> ObserveInviteUsers();
        void ShowClanInfo(string clanId, string referral);
        Navigator ProvideNavigator();
        FeatureToggle ProvideFeatureToggle();
        void SetCustomMemberContextMenuItems(Func<IEnumerable<MemberContextMenuItem>> customMemberContextMenuItems);
        void SetUserLocation(string location);
        void EnableUserProfileNavigation();
        IObservable<Sprite> GetClanEmblem();
    }
}
