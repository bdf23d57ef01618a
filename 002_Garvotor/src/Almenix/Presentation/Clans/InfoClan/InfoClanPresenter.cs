/*
 * Drives a clan information screen by filling an InfoClanView from one of three sources: a domain
 * Clan, a pending CreateClanRequest, or a ClanModel that is shown at once and then refreshed by
 * fetching the clan by id. Each source is turned into a ClanModel and passed through
 * ConfigureInfoView, which sets the labels, emblem, location, member list and button visibility.
 * The current Clan is held as a Maybe in the clan field. It is Nothing for a request preview and
 * until a fetched model resolves, so the copy, leave, edit and invite handlers that go through
 * clan.Do do nothing in that time. After any OnCreate, clan-updated events re-render the screen,
 * and OnDestroy disposes both the shared subscriptions and the per-member context-menu
 * subscriptions.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Domain.FeatureToggles;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Garvotor.I18n;
using Functional.Maybe;
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Clans.Items;
using UniRx;
using UnityEngine;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Clans.Actions.Profiles;
using static Functional.Maybe.MaybeSomethingNothingHelpers;
using static Functional.Maybe.MaybeEnumerable;
using static Functional.Maybe.MaybeFunctional;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;
using static Functional.Maybe.MaybeSideEffects;
using static Functional.Maybe.MaybeConvertions;
using System.Runtime.CompilerServices;

namespace Almenix.Presentation.Clans.InfoClan
{
    public class InfoClanPresenter
    {
        /// <summary>
        /// Appended to the member count for the amount label, so 12 members shows as "12/50".
        /// </summary>
        private const string MAX_MEMBERS_AMOUNT = "/50";
        private const string SPACE = " ";
        private const string LABEL_SEPARATOR = ": ";
        private const string CLAN_CODE_PREFIX = "#";
        private const string OPEN_PARENTHESIS = "(";
        private const string CLOSE_PARENTHESIS = ")";
        /// <summary>
        /// Passed with every toast message as the display-time argument of ShowToastMessage.
        /// </summary>
        private const int DueTime = 2000;
        /// <summary>
        /// Score shown for a clan that exists only as a creation request.
        /// </summary>
        private const long CLAN_INITIAL_SCORE = 0;
        /// <summary>
        /// Score given to the logged user's preview member when rendering a creation request.
        /// </summary>
        private const long MEMBER_INITIAL_SCORE = 0;
        private readonly InfoClanView view;
        /// <summary>
        /// Holds the clan-event, fetch, country and leave-popup subscriptions until OnDestroy.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly SingleActionRunner singleActionRunner = new SingleActionRunner();
        private readonly I18nTexts i18NTexts;
        private readonly CountryService countryService;
        private readonly EmblemService emblemService;
        private readonly Clipboard clipboard;
        private readonly IObservable<ClanEvent> clanEventObservable;
        private readonly Navigator navigator;
        private readonly LeaveClan leaveClan;
        private readonly GetClanById getClanById;
        private readonly Subject<AnalyticsEvent> analyticsSubject;
        private readonly FeatureToggle featureToggle;
        private readonly ISubject<string> inviteUserSubject;
        private readonly DispatchOpenProfileNotification dispatchOpenProfileNotification;
        private readonly IEnumerable<MemberContextMenuItem> memberContextMenuItems;
        /// <summary>
        /// Forwarded unchanged into the clan-code-copied analytics event.
        /// </summary>
        private readonly string source;
        /// <summary>
        /// Set by every OnCreate before rendering, because ConfigureInfoView reads it. It gates the
        /// leave, edit and invite buttons, the match request and the member context menus.
        /// </summary>
        private bool showControls;
        /// <summary>
        /// Nothing while a creation request is previewed or a ClanModel is still being fetched.
        /// </summary>
        private Maybe<Clan> clan;
        /// <summary>
        /// Context-menu click subscriptions keyed as "memberId-labelKey", with at most one per
        /// member and menu item. A repeated click replaces the old entry, and OnDestroy disposes
        /// them all.
        /// </summary>
        private readonly Dictionary<string, IDisposable> subscriptions = new Dictionary<string, IDisposable>();

        public InfoClanPresenter(InfoClanView view,
            I18nTexts i18NTexts,
            CountryService countryService,
            EmblemService emblemService,
            Navigator navigator,
            Clipboard clipboard,
            LeaveClan leaveClan,
            GetClanById getClanById,
            IObservable<ClanEvent> clanEventObservable,
            string source,
            Subject<AnalyticsEvent> analyticsSubject,
            FeatureToggle featureToggle,
            ISubject<string> inviteUserSubject,
            DispatchOpenProfileNotification dispatchOpenProfileNotification,
            IEnumerable<MemberContextMenuItem> memberContextMenuItems)
        {
            this.view = view;
            this.i18NTexts = i18NTexts;
            this.countryService = countryService;
            this.emblemService = emblemService;
            this.navigator = navigator;
            this.clipboard = clipboard;
            this.leaveClan = leaveClan;
            this.getClanById = getClanById;
            this.clanEventObservable = clanEventObservable;
            this.source = source;
            this.analyticsSubject = analyticsSubject;
            this.featureToggle = featureToggle;
            this.inviteUserSubject = inviteUserSubject;
            this.dispatchOpenProfileNotification = dispatchOpenProfileNotification;
            this.memberContextMenuItems = memberContextMenuItems;
        }

        /// <summary>
        /// Renders a loaded clan and then starts listening for updates; showControls must be
        /// assigned first.
        /// </summary>
        public void OnCreate(Clan clan, bool showControls = true)
        {
            this.showControls = showControls;
            InitWithClan(clan);
            ListenToChanges();
        }

        /// <summary>
        /// Renders a preview of a clan not yet created, with the logged user as its only member.
        /// </summary>
        public void OnCreate(CreateClanRequest createClanRequest, bool showControls = true)
        {
            this.showControls = showControls;
            InitWithRequest(createClanRequest);
            ListenToChanges();
        }

        /// <summary>
        /// Renders the model immediately, then replaces it with the clan fetched by the model's id.
        /// </summary>
        public void OnCreate(ClanModel model, bool showControls = true)
        {
            this.showControls = showControls;
            InitWithClanModel(model);
            ListenToChanges();
        }

        /// <summary>
        /// Re-renders through InitWithClan on each ClanJustUpdatedEvent. The update is applied if
        /// it carries the displayed clan's id or if no clan is held yet, so a preview or pending
        /// model accepts the first updated clan of any id. Each call adds one more subscription to
        /// disposables.
        /// </summary>
        private void ListenToChanges()
        {
            disposables.Add(clanEventObservable
                .Where(e => e.IsJustUpdatedClan())
                .Cast<ClanJustUpdatedEvent>()
                .Select(e => e.Clan)
                .Where(updated => !HasClan() || IsCurrentClan(updated))
                .Subscribe(InitWithClan));
        }

        private bool HasClan()
        {
            return clan.HasValue;
        }

        /// <summary>
        /// Compares by Id only, and yields false when no clan is held.
        /// </summary>
        private bool IsCurrentClan(Clan updatedClan)
        {
            return clan.SelectOrElse(
                clan => clan.Id.Equals(updatedClan.Id),
                () => false);
        }

        /// <summary>
        /// Stores the clan before ConfigureInfoView runs, because the edit-button check reads the
        /// clan field to test leadership; the match request is set up after the rest of the view.
        /// </summary>
        private void InitWithClan(Clan aClan)
        {
            clan = aClan.ToMaybe();

            ConfigureInfoView(new InfoClanModel()
            {
                Id = aClan.Id,
                Code = aClan.Code,
                Name = aClan.Name,
                Description = aClan.Description,
                EmblemId = aClan.Emblem.Id,
                ClanType = aClan.ClanType,
                LocationId = aClan.Location.Id,
                Members = CreateMembersList(aClan.Members.ToArray()).ToArray(),
                MembersAmount = aClan.GetMemberAmount(),
                ConversationId = aClan.ConversationId,
                Score = aClan.Score
            });

            // Only this path sets up a match request, since it needs a real clan id and member
            // count.
            InitMatchRequest(aClan);
        }

        /// <summary>
        /// Builds a preview with empty id, code and conversation id. The empty code makes
        /// ConfigureClanCodeView hide the code label and copy button.
        /// </summary>
        private void InitWithRequest(CreateClanRequest request)
        {
            clan = Maybe<Clan>.Nothing;
            // Falls back to the user id as display name when no username is configured.
            string loggedUserName = UserConfigurations.LoggedUsername ?? UserConfigurations.LoggedUserId;
            var loggedMember = new Member(UserConfigurations.LoggedUserId, loggedUserName, Role.Leader, MEMBER_INITIAL_SCORE);

            ConfigureInfoView(new InfoClanModel()
            {
                Id = string.Empty,
                Code = string.Empty,
                Name = request.Name,
                Description = request.Description,
                EmblemId = request.EmblemId,
                ClanType = request.ClanType,
                LocationId = request.LocationId,
                Members = CreateMembersList(loggedMember).ToArray(),
                MembersAmount = 1,
                ConversationId = string.Empty,
                Score = CLAN_INITIAL_SCORE
            });
        }

        /// <summary>
        /// Clears the clan, renders the model at once, and then fetches the clan by the model's id.
        /// On success the full domain path runs; on error a message popup is shown and the view
        /// closes once the popup emits.
        /// </summary>
        private void InitWithClanModel(ClanModel clanModel)
        {
            clan = Maybe<Clan>.Nothing;

            ConfigureInfoView(clanModel);

            disposables.Add(getClanById.Execute(clanModel.GetId()).Subscribe(
                InitWithClan,
                _ =>
                {
                    navigator.ShowMessagePopupOk(i18NTexts.GetText("TID_clan_unable_to_complete")).Subscribe(__ => view.Close());
                }));
        }

        /// <summary>
        /// Runs only while the "match-request" feature toggle allows it.
        /// </summary>
        private void InitMatchRequest(Clan aClan)
        {
            featureToggle.Do("match-request", () =>
            {
                ShowMatchRequest(aClan);
            });
        }

        private void ShowMatchRequest(Clan aClan)
        {
            // The logged user must be a member and controls must be shown; otherwise the view's
            // match request is left untouched.
            if (showControls && aClan.ContainsMember(UserConfigurations.LoggedUserId))
            {
                view.InitMatchRequest(aClan.Members.Count, aClan.Id);
            }
        }

        /// <summary>
        /// Shared rendering step for all three entry paths. Buttons depend on whether the logged
        /// user appears in the model's members, on showControls, and for editing also on the held
        /// clan.
        /// </summary>
        private void ConfigureInfoView(ClanModel clanModel)
        {
            view.ShowClanNameLabelText(clanModel.GetName());
            // A null description is shown as an empty label.
            view.ShowClanDescriptionLabelText(clanModel.GetDescription() ?? string.Empty);

            ConfigureClanTypeLabel(clanModel.GetClanType());

            // A missing amount is shown as "0/50".
            view.ShowClanMembersAmountLabelText(clanModel.GetMembersAmount().OrElse(0) + MAX_MEMBERS_AMOUNT);

            ConfigureClanCodeView(clanModel.GetCode());

            view.LoadEmblem(emblemService.Find(clanModel.GetEmblemId()));

            ConfigureLocationView(clanModel.GetLocationId());

            MemberModel[] members = clanModel.GetMembers();
            // Materialised as a List because ConfigureMembersView inserts a header row into it.
            ConfigureMembersView(members.Select(ToViewModel).ToList());
            ConfigureLeaveClanButton(members, showControls);
            ConfigureEditClanButton(members, showControls);
            ConfigureInviteUserButton(showControls);
            view.ShowScore(clanModel.GetScore().ToString());
        }

        /// <summary>
        /// With controls hidden the invite button is always hidden; otherwise the "invite-user"
        /// toggle picks show or hide.
        /// </summary>
        private void ConfigureInviteUserButton(bool showControls)
        {
            if (showControls)
            {
                featureToggle.DoOrElse("invite-user",
                    () =>
                    {
                        view.ShowInviteUserButton();
                    }, () =>
                    {
                        view.HideInviteUserButton();
                    });
            }
            else
            {
                view.HideInviteUserButton();
            }
        }

        /// <summary>
        /// Shows the edit button only when the logged user is in the member list, a clan is held in
        /// which that user is leader, and controls are on. In a request preview the logged member
        /// is Leader, but clan is Nothing, so the button stays hidden.
        /// </summary>
        private void ConfigureEditClanButton(MemberModel[] members, bool showControls)
        {
            members.Where(model => model.GetId().Equals(UserConfigurations.LoggedUserId))
                .FirstMaybe()
                .Where(_ => clan.Select(clan => clan.IsLeader(UserConfigurations.LoggedUserId)).OrElse(false) && showControls)
                .Do(_ => view.ShowUpdateClanButton())
                .DoWhenAbsent(() => view.HideUpdateClanButton());
        }

        /// <summary>
        /// Copies the model fields into the row view model used by the ranking list.
        /// </summary>
        private static IMemberViewModel ToViewModel(MemberModel model) =>
            new MemberItemViewModel
            {
                Id = model.GetId(),
                Name = model.GetName(),
                Role = model.GetRole(),
                LocalizatedRole = model.GetLocalizatedRole(),
                Score = model.GetScore()
            };

        private void ConfigureClanTypeLabel(ClanType clanType)
        {
            // Produces "<type label>: <localized type name>" using the clan type's own
            // localization key.
            view.ShowClanTypeLabelText(GetLocalizedText("TID_clan_type") + LABEL_SEPARATOR + GetLocalizedText(clanType.GetLocalizationKey()));
        }

        /// <summary>
        /// Unlike the edit button, this check does not look at the held clan. In a request preview
        /// the button therefore shows, but OnLeaveClan does nothing until a clan is held.
        /// </summary>
        private void ConfigureLeaveClanButton(IEnumerable<MemberModel> members, bool showControls)
        {
            members.Where(model => model.GetId().Equals(UserConfigurations.LoggedUserId))
                .FirstMaybe()
                .Where(_ => showControls)
                .Do(_ => view.ShowLeaveClanButton())
                .DoWhenAbsent(() => view.HideLeaveClanButton());
        }

        /// <summary>
        /// Puts a localized ranking header at index 0 before the members. A null or empty list
        /// leaves the view's member list as it was.
        /// </summary>
        private void ConfigureMembersView(IList<IMemberViewModel> members)
        {
            if (members != null && members.Count > 0)
            {
                IMemberViewModel model = new RankingHeaderViewItemModel { Title = i18NTexts.GetText("TID_clan_ranking") };
                members.Insert(0, model);

                view.ShowMemberList(members);
            }
        }

        private void ConfigureLocationView(string locationId)
        {
            // Hidden first so that a stale location never stays visible; the label reappears only
            // when the country lookup emits.
            view.HideLocationLabelText();
            if (!string.IsNullOrEmpty(locationId))
            {
                BindCountryOnView(locationId);
            }
        }

        /// <summary>
        /// With code "ab12" the label reads "&lt;code label&gt;:  #AB12", with two spaces from
        /// LABEL_SEPARATOR plus SPACE, and the copy button reads "(&lt;copy text&gt;)".
        /// </summary>
        private void ConfigureClanCodeView(string clanCode)
        {
            if (string.IsNullOrEmpty(clanCode))
            {
                view.HideClanCodeLabelText();
                view.HideClanCodeCopyButton();
                return;
            }

            view.ShowClanCodeLabelText(
                GetLocalizedText("TID_clan_code") + LABEL_SEPARATOR + SPACE + CLAN_CODE_PREFIX + clanCode.ToUpper());

            view.ShowClanCodeCopyButton(OPEN_PARENTHESIS
                                        + GetLocalizedText("TID_copy")
                                        + CLOSE_PARENTHESIS);
        }

        /// <summary>
        /// Converts domain members into DTO-backed MemberModel rows with localized role names.
        /// </summary>
        private List<MemberModel> CreateMembersList(params Member[] members)
        {
            return members.Select(CreateMemberModel).ToList();
        }

        private MemberModel CreateMemberModel(Member member)
        {
            // The role is stored as the enum name, while roleLocalizated holds the translated
            // resource text.
            return new MemberDto
            {
                id = member.Id,
                name = member.Name,
                role = member.Role.ToString(),
                roleLocalizated = GetLocalizatedRole(member),
                score = member.Score
            };
        }

        private string GetLocalizatedRole(Member member)
        {
            return i18NTexts.GetText(member.Role.GetResourceId());
        }

        /// <summary>
        /// Looks up the country by code and treats its stored name as an i18n key. The location
        /// label is set each time the lookup emits.
        /// </summary>
        private void BindCountryOnView(string countryCode)
        {
            disposables.Add(countryService.Find(countryCode)
                .Select(MapCountryLocalizedName)
                .Subscribe(country =>
                {
                    view.ShowLocationLabelText(GetLocalizedText("TID_clan_location") + LABEL_SEPARATOR + country.Name);
                }));
        }

        /// <summary>
        /// The composite is disposed only once, and the keyed context-menu subscriptions are
        /// disposed separately and then cleared.
        /// </summary>
        public void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            foreach (IDisposable subscription in subscriptions.Values)
            {
                subscription.Dispose();
            }

            subscriptions.Clear();
        }

        private Country MapCountryLocalizedName(Country country)
        {
            // Builds a new Country that keeps the id and takes the translated name.
            return new Country(country.Id, i18NTexts.GetText(country.Name));
        }

        private string GetLocalizedText(string key)
        {
            return i18NTexts.GetText(key);
        }

        /// <summary>
        /// Copies "#" plus the raw code, which is not upper-cased as it is in the label, then shows
        /// a toast and records analytics.
        /// </summary>
        public void OnCopyClanCode()
        {
            clan.Do(c =>
            {
                clipboard.Copy(CLAN_CODE_PREFIX + c.Code);
                view.ShowToastMessage(i18NTexts.GetText("TID_clan_code_copied"), DueTime);
                TrackClanCodeCopied(c);
            });
        }

        private void TrackClanCodeCopied(Clan clan)
        {
            // The role string is empty when the logged user has no role in the clan.
            analyticsSubject.OnNext(ConversionCopyCalnCodeAnalyticsEvent.Create(
                clan
                    .GetMemberRole(UserConfigurations.LoggedUserId)
                    .Select(RoleExtensions.ToRoleString)
                    .OrElse(string.Empty),
                source)
            );
        }

        /// <summary>
        /// Opens a confirmation popup through singleActionRunner, and only a Confirmed event leads
        /// to leaving the held clan.
        /// </summary>
        public void OnLeaveClan()
        {
            clan.Do(clan => {
                disposables.Add(singleActionRunner.Run(ShowLeaveConfirmationPopup)
                    .Where(popupEvent => popupEvent.Equals(PopupEvent.Confirmed))
                    .Subscribe(popupEvent => OnLeaveConfirmed(clan)));
            });
        }

        private IObservable<PopupEvent> ShowLeaveConfirmationPopup()
        {
            return navigator.ShowMessagePopupOkCancel(
                i18NTexts.GetText("TID_clan_leave"),
                i18NTexts.GetText("TID_clan_leave_question"));
        }

        /// <summary>
        /// Navigates to the search screen and sends analytics before the leave request is made. On
        /// success a toast is shown; on failure HandleLeaveError sends the user back to this clan's
        /// screen with an error popup.
        /// </summary>
        private void OnLeaveConfirmed(Clan clan)
        {
            navigator.NavigateToSearchClanScreen("leave_clan");
            TrackMemberLeaveClan(UserConfigurations.LoggedUserId);
            leaveClan.Execute(clan.Id).Subscribe(_ =>
            {
                view.ShowToastMessage(i18NTexts.GetText("TID_clan_left"), DueTime);
            }, exception =>
            {
                HandleLeaveError(exception, clan);
            });
        }

        private void TrackMemberLeaveClan(string userId)
        {
            clan.Do(currentClan =>
            {
                // Sends the member count, the user's ranking position (-1 when absent) and their
                // role string (empty when absent).
                analyticsSubject.OnNext(ConversionLeaveClanAnalyticsEvent.FromLeave(
                   currentClan.GetMemberAmount(),
                   currentClan.GetRankingPositionFor(userId).OrElse(-1),
                   currentClan.GetMemberRole(userId).Select(RoleExtensions.ToRoleString).OrElse(string.Empty)));
            });
        }

        private void HandleLeaveError(Exception exception, Clan clan)
        {
            navigator.NavigateToMyClanScreen(clan, "leave_clan");
            navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_unable_to_complete"));
        }

        /// <summary>
        /// Context-menu items are evaluated and subscribed first. If at least one is unlocked and
        /// controls are shown, the menu is toggled; otherwise all menus are hidden and the member's
        /// profile is opened.
        /// </summary>
        public void OnMemberItemClicked(MemberItemViewModel model, RankingRecyclerViewItem item = null)
        {
            int countContextMenuItems = UpdateContextMenuItems(memberContextMenuItems, model.Id, RoleExtensions.ToRole(model.Role));

            if (countContextMenuItems > 0 && this.showControls)
            {
                SwitchContextMenuVisibility(model, item);
            }
            else
            {
                view.HideAllIContextMenus();
                dispatchOpenProfileNotification.Execute(model.Id, model.Name);
            }
        }

        /// <summary>
        /// Returns the type's default when no clan is held.
        /// </summary>
        public Clan ProvideSelectedClan()
        {
            return clan.OrElseDefault();
        }

        public void OnEditClanPressed()
        {
            clan.Do(theClan => { navigator.NavigateToEditClan(theClan, "info_clan"); });
        }

        private void SwitchContextMenuVisibility(MemberItemViewModel model, RankingRecyclerViewItem item = null)
        {
            view.SwitchContextMenuVisibility(model);
        }

        public void OnResume()
        {
        }

        public void OnInviteUser()
        {
            clan.Do(clan =>
            {
                inviteUserSubject.OnNext(clan.Id);
            });
        }

        /// <summary>
        /// Returns 0 when no clan is held. Otherwise it subscribes each item unlocked for this
        /// member and removes each locked item's label from the view, returning the number of
        /// unlocked items.
        /// </summary>
        private int UpdateContextMenuItems(IEnumerable<MemberContextMenuItem> list, string memberId, Role memberRole)
        {
            return clan.SelectOrElse(
                c =>
                {
                    int count = 0;
                    bool isLoggedUserTheLeader = c.IsLeader(UserConfigurations.LoggedUserId);

                    foreach (MemberContextMenuItem contextMenuItem in list)
                    {
                        if (IsMemberContextMenuItemUnlocked(contextMenuItem, memberId, memberRole, isLoggedUserTheLeader))
                        {
                            ObserveContextMenuItem(contextMenuItem, memberId);
                            count++;
                        }
                        else
                        {
                            view.RemoveContextMenuItem(contextMenuItem.LabelKey);
                        }
                    }

                    return count;
                },
                () => 0
            );
        }

        private static bool IsMemberContextMenuItemUnlocked(MemberContextMenuItem contextMenuItem,
            string memberId,
            Role memberRole,
            bool isLoggedUserTheLeader)
        {
            // Tells whether the clicked member is the logged user, which the item's unlock rule
            // takes into account.
            bool isLoggedUser = UserConfigurations.LoggedUserId.Equals(memberId);
            bool isUnlocked = contextMenuItem.IsUnlockedFor(memberRole, isLoggedUser, isLoggedUserTheLeader);

            return isUnlocked;
        }

        /// <summary>
        /// On each click the member is looked up by id in the clan held at that moment, so later
        /// clan updates are used. Clicks are dropped when the member is gone or no clan is held.
        /// </summary>
        private void ObserveContextMenuItem(MemberContextMenuItem contextMenuItem, string memberId)
        {
            var key = $"{memberId}-{contextMenuItem.LabelKey}";
            var subscription = view.ObserveContextMenuItem(memberId, contextMenuItem.Id, i18NTexts.GetText(contextMenuItem.LabelKey))
                .ObserveOnMainThread()
                .Select(_ => clan.SelectMaybe(c => c.Members.FirstMaybe(m => m.Id.Equals(memberId))))
                .Where(IsSomething)
                .Select(maybe => maybe.Value)
                .Subscribe(member => { contextMenuItem.OnClickAction.Invoke(member); });

            // Disposes the earlier subscription for the same member and item so that one click
            // never runs the action twice.
            if (subscriptions.ContainsKey(key))
            {
                subscriptions[key].Dispose();
                subscriptions.Remove(key);
            }

            subscriptions.Add(key, subscription);
        }

        /// <summary>
        /// Closes any open member context menus when the screen pauses.
        /// </summary>
        public void OnPause()
        {
            view.HideAllIContextMenus();
        }

        /// <summary>
        /// Write-only properties filled by object initialisers and read back through the ClanModel
        /// getter methods.
        /// </summary>
        private class InfoClanModel : ClanModel
        {
            public string Id { private get; set; }

            public string Code { private get; set; }

            public string Name { private get; set; }

            public string Description { private get; set; }

            public string EmblemId { private get; set; }

            public ClanType ClanType { private get; set; }

            public string LocationId { private get; set; }

            public MemberModel[] Members { private get; set; }

            public int MembersAmount { private get; set; }
            public string ConversationId { private get; set; }
            public long Score { private get; set; }

            public string GetId()
            {
                return Id;
            }

            public string GetCode()
            {
                return Code;
            }

            public string GetName()
            {
                return Name;
            }

            public string GetDescription()
            {
                return Description;
            }

            public string GetEmblemId()
            {
                return EmblemId;
            }

            public ClanType GetClanType()
            {
                return ClanType;
            }

            public string GetLocationId()
            {
                return LocationId;
            }

            public MemberModel[] GetMembers()
            {
                return Members;
            }

            /// <summary>
            /// Wraps the stored count so that ConfigureInfoView can apply its fallback of 0.
            /// </summary>
            public Maybe<int> GetMembersAmount()
            {
                return ToMaybe(MembersAmount);
            }

            public string GetConversationId()
            {
                return ConversationId;
            }

            public long GetScore()
            {
                return Score;
            }
        }
    }
}
