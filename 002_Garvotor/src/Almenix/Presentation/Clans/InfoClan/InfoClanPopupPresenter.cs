/*
 * Drives the clan info popup. On creation it sets the title and shows the join button only if the
 * user is not in the shown clan. Joining asks for confirmation to switch when a local clan exists,
 * otherwise it joins directly. Both paths navigate to the My Clan screen as soon as the request is
 * subscribed, before the server answers, then show a toast on success. On failure it either shows
 * the user's clan from the server or shows an error and reopens this popup, so OnCreate must run
 * first.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Exceptions;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;

namespace Almenix.Presentation.Clans.InfoClan
{
    public class InfoClanPopupPresenter
    {
        /// <summary>
        /// Toast display time in milliseconds, converted with TimeSpan.FromMilliseconds, so 2000
        /// gives a two-second toast.
        /// </summary>
        private const int DueTime = 2000;
        private readonly Navigator navigator;
        private readonly AddClanUser addClanUser;
        private readonly I18nTexts i18NTexts;
        private readonly IsConnected isConnected;
        private readonly Subject<AnalyticsEvent> analyticsSubject;
        private readonly InfoClanPopupView view;
        private readonly HasLocalClan hasLocalClan;
        private readonly IsUserInClan isUserInClan;
        private readonly SwitchClan switchClan;
        private readonly GetClanById getClanById;
        private readonly GetLocalClan getLocalClan;
        private readonly RestoreRemoteClan restoreRemoteClan;
        /// <summary>
        /// Set in OnCreate and read by RecoverState to reopen this popup after a failed join; it
        /// stays null until OnCreate runs.
        /// </summary>
        private ClanModel clanModel;

        public InfoClanPopupPresenter(InfoClanPopupView view,
            Navigator navigator,
            AddClanUser addClanUser,
            I18nTexts i18NTexts,
            IsConnected isConnected,
            Subject<AnalyticsEvent> analyticsSubject,
            IsUserInClan isUserInClan,
            HasLocalClan hasLocalClan,
            SwitchClan switchClan,
            GetClanById getClanById,
            GetLocalClan getLocalClan,
            RestoreRemoteClan restoreRemoteClan)
        {
            this.view = view;
            this.navigator = navigator;
            this.addClanUser = addClanUser;
            this.i18NTexts = i18NTexts;
            this.isConnected = isConnected;
            this.analyticsSubject = analyticsSubject;
            this.hasLocalClan = hasLocalClan;
            this.isUserInClan = isUserInClan;
            this.switchClan = switchClan;
            this.getClanById = getClanById;
            this.getLocalClan = getLocalClan;
            this.restoreRemoteClan = restoreRemoteClan;
        }

        /// <summary>
        /// Both are written from outside and read only here: ResultPosition goes into the join
        /// analytics event and the reopened popup, and Referral goes into analytics and every
        /// navigation call.
        /// </summary>
        public int ResultPosition { private get; set; }
        public string Referral { private get; set; }

        public void OnJoinToClanButtonEvent(Clan clan)
        {
            hasLocalClan.Execute()
                .Subscribe(res =>
                {
                    // An existing local clan means the user must confirm. Only a Confirmed popup
                    // event continues to the switch, and any other popup result drops the request.
                    if (res)
                    {
                        navigator.ShowMessagePopupOkCancel(i18NTexts.GetText("TID_clan_join_other"))
                            .Where(popupEvent => PopupEvent.Confirmed.Equals(popupEvent))
                            .Subscribe(_ => { OnUserConfirmsSwitchClans(clan); });
                    }
                    else
                    {
                        DoJoinToClan(clan);
                    }
                });
        }

        private void DoJoinToClan(Clan clan)
        {
            // When offline, no request is sent and only the error popup is shown.
            if (isConnected.Execute())
            {
                // DoOnSubscribe runs the navigation as soon as this chain is subscribed, so the
                // screen changes before the server answers. The follow-up fetch by id must also
                // succeed before the toast shows, and an error from either call goes to
                // HandleException.
                addClanUser
                    .Execute(clan)
                    .DoOnSubscribe(() => NavigateToMyClanWithJoinedClan(new Clan(clan)))
                    .SelectMany(_ => getClanById.Execute(clan.Id))
                    .Subscribe(_ => OnJoinSucceed(),
                        HandleException);
            }
            else
            {
                navigator.ShowMessagePopup(i18NTexts.GetText("TID_inbox_error"));
            }
        }

        private void NavigateToMyClanWithJoinedClan(Clan clan)
        {
            // The user is added before tracking, so the member count sent to analytics is read
            // from a clan that already includes the user.
            AddUserToClan(clan);
            TrackJoinClan(clan);
            view.Close();
            navigator.NavigateToMyClanScreen(clan, Referral);
        }

        private void OnJoinSucceed()
        {
            view.EmitJoinSucceedEvent();
            ShowToastMessage(i18NTexts.GetText("TID_clan_joined_txt"), DueTime);
        }


        private void TrackJoinClan(Clan clan)
        {
            analyticsSubject.OnNext(ConversionJoinClanAnalyticsEvent.Create(clan.GetMemberAmount(), Referral, ResultPosition,
                Role.Member.ToRoleString()));
        }

        private static void ShowToastMessage(string message, int dueTime)
        {
            // Uses the popup container when the Maybe holds one, otherwise falls back to the root
            // screen transform.
            Configuration.PopupContainer.Match(container => { CreateAndShowToast(message, dueTime, container); },
                () => CreateAndShowToast(message, dueTime, Configuration.RootScreenTransform));
        }

        private static void CreateAndShowToast(string message, int dueTime, UnityEngine.Transform container)
        {
            Toast.Create(message, TimeSpan.FromMilliseconds(dueTime), container).Show();
        }

        private void HandleException(Exception exception)
        {
            // The user already has a clan, so that clan is fetched from the server and shown
            // instead of an error.
            if (exception is UserAlreadyHasAClanException)
            {
                restoreRemoteClan.Execute()
                    .Subscribe(RecoverFromRemoteState);
            }
            else
            {
                navigator.ShowMessagePopup(ExtractErrorMessage(exception))
                    .Subscribe(_ => RecoverState());
            }
        }

        /// <summary>
        /// ClanIsFullException maps to the member-limit text, and every other exception gets the
        /// generic unable-to-complete text.
        /// </summary>
        private string ExtractErrorMessage(Exception exception) =>
            i18NTexts.GetText(exception is ClanIsFullException ? "TID_clan_members_limit" : "TID_clan_unable_to_complete");

        private void RecoverFromRemoteState(Clan remoteClan)
        {
            view.Close();
            navigator.NavigateToMyClanScreen(remoteClan, Referral);
        }

        private void RecoverState()
        {
            // Runs after the error popup emits: the user goes back to the search screen, and this
            // clan's popup is reopened from the stored model with the same referral and position.
            view.Close();
            navigator.NavigateToSearchClanScreen(Referral);
            navigator.ShowClanInfoPopup(clanModel, Referral, ResultPosition);
        }

        public void OnCreate(ClanModel clanModel)
        {
            this.clanModel = clanModel;
            view.OpenInfo();
            view.SetTitleText(i18NTexts.GetText("TID_clan_info"));
            EvaluateCurrentUserIsPartOfTheClan();
        }

        private void EvaluateCurrentUserIsPartOfTheClan()
        {
            isUserInClan.Execute(clanModel.GetId())
                .Subscribe(isClanMember =>
                {
                    // Members of the shown clan get no join button.
                    if (isClanMember)
                    {
                        view.HideJoinButton();
                    }
                    else
                    {
                        view.ShowJoinButton();
                    }
                });
        }

        public void OnDestroy()
        {
        }

        private void OnUserConfirmsSwitchClans(Clan clan)
        {
            // Uses the same optimistic pattern as DoJoinToClan, with navigation on subscribe, a
            // toast on success and HandleException on error, but without the follow-up fetch by
            // id.
            switchClan
                .Execute(clan)
                .DoOnSubscribe(() => NavigatesToMyClanWithSwitchedClan(new Clan(clan)))
                .Subscribe(_ => OnJoinSucceed(),
                    HandleException);
        }

        private void NavigatesToMyClanWithSwitchedClan(Clan clan)
        {
            // The leave event is tracked first and reads the current local clan, not the clan
            // being joined.
            TrackLeaveClan();
            AddUserToClan(clan);
            TrackJoinClan(clan);
            view.Close();
            navigator.NavigateToMyClanScreenFromSwitchClans(clan, Referral);
        }

        private void TrackLeaveClan()
        {
            var userId = UserConfigurations.LoggedUserId;
            getLocalClan.Execute()
                .Subscribe(current =>
                {
                    // A missing ranking position is reported as -1 and a missing role as an empty
                    // string.
                    analyticsSubject.OnNext(ConversionLeaveClanAnalyticsEvent.FromLeave(current.GetMemberAmount(),
                        current.GetRankingPositionFor(userId).OrElse(-1),
                        current.GetMemberRole(userId).Select(RoleExtensions.ToRoleString).OrElse(string.Empty)));
                });
        }

        private void AddUserToClan(Clan clan)
        {
            // The logged-in user is always added with role Member.
            clan.AddMember(new Member(UserConfigurations.LoggedUserId, UserConfigurations.LoggedUsername,
                Role.Member, 0L));
        }
    }
}
