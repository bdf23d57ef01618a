/*
 * Reopens the create flow after a failed creation. The form is refilled from the CreateClanRequest
 * the user had submitted, and submitting creates the clan again. Another failure leads back to
 * this same mode through the popup, so the user can retry repeatedly without losing input. Cancel,
 * button text, title and analytics return the same values as the plain create flow.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans {
    public class RecoverCreateClanEditorMode : ClanEditorMode {
        /// <summary>
        /// The request whose values prefill the form. DoAction uses the fresh request passed to it,
        /// not this one.
        /// </summary>
        private readonly CreateClanRequest theClan;
        private readonly CreateClan createClan;
        private readonly GetClanById getClanById;
        private readonly I18nTexts i18NTexts;
        private readonly Navigator navigator;

        public RecoverCreateClanEditorMode(CreateClan createClan, GetClanById getClanById, Navigator navigator, I18nTexts i18NTexts, CreateClanRequest request) {
            theClan = request;
            this.createClan = createClan;
            this.getClanById = getClanById;
            this.navigator = navigator;
            this.i18NTexts = i18NTexts;
        }

        public string Referral {
            get { return "create_clan"; }
        }

        /// <summary>
        /// Maps the saved request back into a model and emits it once, synchronously, through
        /// Observable.Return. The request's Id is copied into code.
        /// </summary>
        public IObservable<ClanModel> GetClanModel() {
            return Observable.Return(new InfoClanDto {
                code = theClan.Id,
                name = theClan.Name,
                type = theClan.ClanType.ToString(),
                description = theClan.Description,
                emblem = theClan.EmblemId,
                location = theClan.LocationId
            } as ClanModel);
        }

        /// <summary>
        /// Creates the clan and reads it back by the returned Id; no user-clan save step is chained
        /// here.
        /// </summary>
        public IObservable<Clan> DoAction(CreateClanRequest request) {
            return createClan.Execute(request)
                .SelectMany(clan => getClanById.Execute(clan.Id));
        }

        public void HandleException(CreateClanRequest request, System.Exception exception) {
            ShowNotAbleToCreateClanPopup(request);
        }

        /// <summary>
        /// Confirming the popup reopens the editor in ModeRecoverCreate with the latest request, so
        /// edits made during this retry carry over to the next one.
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
