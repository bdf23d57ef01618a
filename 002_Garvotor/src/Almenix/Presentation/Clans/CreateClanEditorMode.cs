/*
 * Runs the clan editor for creating a new clan. It seeds a blank form from the location lookup,
 * creates the clan and reads it back, and on failure offers to reopen the editor with the user's
 * input. The presenter reaches these members only through the ClanEditorMode interface, so each
 * one supplies the create-specific piece of a shared flow.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans {
    internal class CreateClanEditorMode : ClanEditorMode {
        private readonly GetLocation getLocation;
        private readonly CreateClan createClan;
        private readonly GetClanById getClanById;
        private readonly I18nTexts i18NTexts;
        private readonly Navigator navigator;
        private readonly SaveUserClan saveUserClan;

        public CreateClanEditorMode(GetLocation getLocation, CreateClan createClan, GetClanById getClanById,
                                    Navigator navigator, I18nTexts i18NTexts, SaveUserClan saveUserClan) {
            this.getLocation = getLocation;
            this.createClan = createClan;
            this.getClanById = getClanById;
            this.navigator = navigator;
            this.i18NTexts = i18NTexts;
            this.saveUserClan = saveUserClan;
        }

        public string Referral {
            get { return "create_clan"; }
        }

        /// <summary>
        /// Emits one model per location result. Every text field is empty, the type is Open, and
        /// the location is the country code from GetLocation, so only the country arrives
        /// pre-filled.
        /// </summary>
        public IObservable<ClanModel> GetClanModel() {
            return getLocation.Execute().Select(info => new InfoClanDto {
                code = string.Empty,
                name = string.Empty,
                type = ClanType.Open.ToString(),
                description = string.Empty,
                emblem = string.Empty,
                location = info.CountryCode
            } as ClanModel);
        }

        /// <summary>
        /// Creates the clan, then fetches it again by the returned Id, so the emitted Clan comes
        /// from GetClanById rather than from the create result. SaveUserClan runs on each fetched
        /// clan before it reaches the subscriber.
        /// </summary>
        public IObservable<Clan> DoAction(CreateClanRequest request) {
            return createClan.Execute(request)
                .SelectMany(clan => getClanById.Execute(clan.Id))
                .Do(clan => { saveUserClan.Execute(clan); });
        }

        /// <summary>
        /// The exception is not inspected; any failure leads to the same popup.
        /// </summary>
        public void HandleException(CreateClanRequest request, System.Exception exception) {
            ShowNotAbleToCreateClanPopup(request);
        }

        /// <summary>
        /// Only a Confirmed popup event navigates on. It reopens the editor in ModeRecoverCreate
        /// with the same request so the typed values come back; any other popup event does nothing.
        /// </summary>
        private void ShowNotAbleToCreateClanPopup(CreateClanRequest request) {
            navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_not_able_to_create"))
                .Where(popupEvent => PopupEvent.Confirmed.Equals(popupEvent))
                .Subscribe(_ => {
                    navigator.NavigateToRecoverCreateClan(request, "creation_error", CreateClanPresenter.ModeRecoverCreate);
                });
        }

        public void OnCancelPressed() {
            navigator.NavigateToSearchClanScreen(Referral);
        }

        public string GetActionButtonText() {
            return "TID_clan_create";
        }

        /// <summary>
        /// Emits two events in order: a create conversion built from the request fields, then a
        /// join conversion that records the creator as Leader.
        /// </summary>
        public IObservable<AnalyticsEvent> GetActionAnalyticsEvent(CreateClanRequest request) {
            return new AnalyticsEvent[] {
                ConversionCreateClanAnalyticsEvent.Create(request.ClanType.ToString(), request.LocationId, request.Name,
                                                          request.Description, request.EmblemId),
                ConversionJoinClanAnalyticsEvent.Create(1, "create_clan", 0, Role.Leader.ToRoleString())
            }.ToObservable();
        }

        public string GetModeTitleText() {
            return "TID_clan_create";
        }
    }
}
