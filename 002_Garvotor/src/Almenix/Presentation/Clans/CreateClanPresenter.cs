/*
 * Presents the clan create and edit screen. Init picks a ClanEditorMode from a mode string, and
 * every later step (filling the form, submitting, cancelling, reporting analytics) hands its
 * mode-specific part to that object. OnCreate fills the view and OnResume reports a view analytics
 * event. OnCreateClanPressed checks connectivity and the clan name, builds a CreateClanRequest
 * from the view and passes it to the mode. Analytics events from all paths go into the shared
 * clanAnalyticsSubject, and Init must run before any other member because they all read the mode
 * field.
 */
using System;
using System.Collections.Generic;
using Almenix.Core;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Exceptions;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Core.Infrastructure.Utils;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans {
    public class CreateClanPresenter {
        public const string ModeEdit = "editMode";
        public const string ModeRecoverEdit = "recoverEditMode";
        public const string ModeCreate = "createMode";
        public const string ModeRecoverCreate = "recoverCreateMode";

        private readonly CreateClanView view;
        private readonly CreateClan createClan;
        private readonly UpdateClan updateClan;
        private readonly GetClanById getClanById;
        private readonly CountryService countryService;
        private readonly Navigator navigator;
        private readonly EmblemService emblemService;
        private readonly I18nTexts i18NTexts;
        private readonly GetLocation getLocation;
        private readonly IsConnected isConnected;
        private readonly Subject<AnalyticsEvent> clanAnalyticsSubject;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly SaveUserClan saveUserClan;
        /// <summary>
        /// Set only by Init. It stays null if Init is skipped or receives an unknown mode string,
        /// and then every call on the mode throws a NullReferenceException.
        /// </summary>
        private ClanEditorMode mode;
        private Country selectedCountry;

        public CreateClanPresenter(CreateClanView view, CreateClan createClan, GetClanById getClanById, CountryService countryService,
                                   Navigator navigator, EmblemService emblemService, I18nTexts i18NTexts, IsConnected isConnected,
                                   GetLocation getLocation, Subject<AnalyticsEvent> clanAnalyticsSubject, UpdateClan updateClan,
                                   SaveUserClan saveUserClan) {
            this.view = view;
            this.createClan = createClan;
            this.getClanById = getClanById;
            this.countryService = countryService;
            this.navigator = navigator;
            this.emblemService = emblemService;
            this.i18NTexts = i18NTexts;
            this.isConnected = isConnected;
            this.getLocation = getLocation;
            this.clanAnalyticsSubject = clanAnalyticsSubject;
            this.updateClan = updateClan;
            this.saveUserClan = saveUserClan;
        }

        public void OnDestroy() {
            if (!disposables.IsDisposed) {
                disposables.Dispose();
            }
        }

        public void OnResume(string referral) {
            AlmeNixLog.Info(this, "AlmenixLifeCycle: On resume Create/Update Clan");

            // Each branch subscribes to its own GetClanModel call. IsUpdateMode does not change
            // for a given mode, so only one branch can emit. Create modes report a view-create
            // event with the referral; update modes report a view-edit event with the member
            // count, skipped when the model has no count.
            Observable.Merge(
                    mode.GetClanModel()
                        .Where(_ => !IsUpdateMode()).Select(_ => ViewCreateClanAnalyticsEvent.Create(referral)),
                    mode.GetClanModel()
                        .Where(_ => IsUpdateMode())
                        .Where(clan => clan.GetMembersAmount().IsSomething())
                        .Select(clan => ViewEditClanAnalyticsEvent.Create("leader", clan.GetMembersAmount().Value))
                )
                .Subscribe(clanAnalyticsSubject.OnNext);
        }

        /// <summary>
        /// Both edit modes count as update mode; the create and recover-create modes do not.
        /// </summary>
        private bool IsUpdateMode() {
            return mode is UpdateClanEditorMode || mode is RecoverUpdateClanEditorMode;
        }

        /// <summary>
        /// Returns a new Country with the same Id, whose name is the localized text for the stored
        /// name key.
        /// </summary>
        private Country MapCountryLocalizedName(Country country) {
            return new Country(country.Id, i18NTexts.GetText(country.Name));
        }

        /// <summary>
        /// Offline, only an error popup is shown and nothing is validated or sent. Online, earlier
        /// validation messages are cleared before the name is checked again.
        /// </summary>
        public void OnCreateClanPressed() {
            if (isConnected.Execute()) {
                view.CleanValidations();
                new Validator(IsValidClanName, DoAction, OnClanNameInvalid).Execute();   
            } else {
                navigator.ShowMessagePopup(i18NTexts.GetText("TID_inbox_error"));
            }
        }

        private void OnClanNameInvalid() {
            view.ShowClanNameRequiredError(i18NTexts.GetText("TID_clan_forgot_name"));
            view.SetFocusOnClanTitleInput();
        }

        public void OnCancelPressed() {
            mode.OnCancelPressed();
        }

        /// <summary>
        /// A title passes when it is non-empty, at most 20 characters by string Length (UTF-16
        /// units) and free of emoji. For example "Wolves" passes, while an empty title or a
        /// 21-character one fails.
        /// </summary>
        private bool IsValidClanName() {
            return !string.IsNullOrEmpty(view.GetClanTitle()) && view.GetClanTitle().Length <= 20 &&
                   !view.GetClanTitle().ContainsEmoji();
        }

        private void DoAction() {
            var request = new CreateClanRequest {
                Name = view.GetClanTitle(),
                Description = view.GetClanDescription(),
                ClanType = view.GetSelectedClanType(),
                EmblemId = view.GetSelectedEmblemId(),
                LocationId = view.GetSelectedLocationId()
            };
            // Navigation to the clan screen happens before the action is subscribed, so the screen
            // changes without waiting for the result. A failure goes to the mode's
            // HandleException, which can reopen the editor in a recover mode.
            navigator.NavigateToMyClanScreenFromCreation(request, mode.Referral);
            mode.DoAction(request).Subscribe(_ => { }, exception => {
                mode.HandleException(request, exception);
            });
            // Tracking does not depend on the outcome: the action events are sent right after
            // subscribing, even if the action later fails.
            TrackCreateClan(request);
        }

        private void TrackCreateClan(CreateClanRequest request) {
            mode.GetActionAnalyticsEvent(request).Subscribe(clanAnalyticsSubject.OnNext);
        }

        public void OnCreate() {
            FillView();
        }


        private void FillView() {
            // The default country and the Open type are set first, so the form is complete even
            // before the asynchronous model arrives. A model with a location then replaces the
            // country.
            view.SelectCountry(MapCountryLocalizedName(Configuration.DefaultCountry));
            view.LoadClanTypes(new List<ClanType> {ClanType.Open});
            view.SetSelectedClanType(ClanType.Open.GetId(), i18NTexts.GetText(ClanType.Open.GetLocalizationKey()));
            mode.GetClanModel()
                .Subscribe(infoClan => {
                    view.SetClanName(infoClan.GetName());
                    view.SetClanDescription(infoClan.GetDescription());
                    view.SelectEmblem(emblemService.Find(infoClan.GetEmblemId()));
                    // The country lookup is asynchronous as well, so the localized country can
                    // appear after the other fields.
                    countryService.Find(infoClan.GetLocationId())
                        .Select(MapCountryLocalizedName)
                        .Subscribe(view.SelectCountry);
                });
            // These keys come from the mode synchronously and can be set before the model
            // subscription emits.
            view.SetActionButtonLocalizationKey(mode.GetActionButtonText());
            view.SetTitleLocalizationKey(mode.GetModeTitleText());
        }

        public void OnTooltipButtonPressed() {
            view.ShowTooltip();
        }

        public void OnClanNameInputValueChanged() {
            view.HideClanNameRequiredError();
        }

        public void OnSelectEmblemPressed() {
            navigator.ShowSelectEmblemPopup(view.GetSelectedEmblemId())
                .Subscribe(selectedEmblem => { view.SelectEmblem(emblemService.Find(selectedEmblem)); });
        }

        public void OnSelectCountryPressed() {
            navigator.ShowSelectCountryPopup(view.GetSelectedLocationId())
                .Subscribe(selectedCountry => { view.SelectCountry(selectedCountry); });
        }

        /// <summary>
        /// Each case needs its own input. Edit mode needs the clan and the recover modes need the
        /// saved request; if that Maybe is empty, OrElse throws an InvalidArgumentException instead
        /// of setting a mode. Create needs neither. A string matching none of the constants leaves
        /// the mode unchanged.
        /// </summary>
        public void Init(string mode, Maybe<Clan> clan, Maybe<CreateClanRequest> request) {
            switch (mode) {
                case ModeEdit:
                    this.mode = clan.Select(theClan => new UpdateClanEditorMode(theClan, updateClan, i18NTexts, navigator))
                        .OrElse(() => new InvalidArgumentException());
                    break;
                case ModeCreate:
                    this.mode = new CreateClanEditorMode(getLocation, createClan, getClanById, navigator, i18NTexts, saveUserClan);
                    break;
                case ModeRecoverCreate:
                    this.mode = request.Select(theClan => new RecoverCreateClanEditorMode(createClan, getClanById, navigator, i18NTexts, theClan))
                        .OrElse(() => new InvalidArgumentException());
                    break;
                case ModeRecoverEdit:
                    this.mode = request.Select(theClan => new RecoverUpdateClanEditorMode(theClan, updateClan, getClanById, i18NTexts, navigator))
                        .OrElse(() => new InvalidArgumentException());
                    break;
            }
        }
    }
}
