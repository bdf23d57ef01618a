/*
 * Reopens the edit flow after a failed update. The form is refilled from the saved request, and
 * saving updates the clan that request points to. The Id in the saved request ties each step to
 * that clan: DoAction updates it, and Cancel looks it up again to return to its screen.
 */
using System.Collections.Generic;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans {
    public class RecoverUpdateClanEditorMode : ClanEditorMode {
        /// <summary>
        /// The saved request from the failed edit; its Id names the clan being edited.
        /// </summary>
        private readonly CreateClanRequest theClan;
        private readonly UpdateClan updateClan;
        private readonly GetClanById getClanById;
        private readonly I18nTexts i18NTexts;
        private readonly Navigator navigator;

        public RecoverUpdateClanEditorMode(CreateClanRequest theClan, UpdateClan updateClan, GetClanById getClanById, I18nTexts i18NTexts, Navigator navigator) {
            this.theClan = theClan;
            this.updateClan = updateClan;
            this.getClanById = getClanById;
            this.i18NTexts = i18NTexts;
            this.navigator = navigator;
        }

        public string Referral {
            get { return "edit_clan"; }
        }

        public IObservable<ClanModel> GetClanModel() {
            return Observable.Return(new InfoClanDto{
                code = theClan.Id,
                name = theClan.Name,
                type = theClan.ClanType.ToString(),
                description = theClan.Description,
                emblem = theClan.EmblemId,
                location = theClan.LocationId
            } as ClanModel);
        }

        public IObservable<Clan> DoAction(CreateClanRequest request) {
            // The presenter builds the incoming request without an Id, so the saved Id is written
            // into it, which also changes the caller's object. The update result is ignored, and
            // the clan is read back by that Id.
            request.Id = theClan.Id;
            return updateClan.Execute(request)
                .SelectMany(_ => getClanById.Execute(request.Id));
        }

        public void HandleException(CreateClanRequest request, System.Exception exception) {
            ShowNotAbleToCreateClanPopup(request);
        }

        /// <summary>
        /// Confirming reopens the editor in ModeRecoverEdit with the request. It already carries
        /// the Id set in DoAction, so a further retry still targets the same clan.
        /// </summary>
        private void ShowNotAbleToCreateClanPopup(CreateClanRequest request) {
            navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_unable_to_complete"))
                .Where(popupEvent => PopupEvent.Confirmed.Equals(popupEvent))
                .Subscribe(_ => {
                    navigator.NavigateToRecoverCreateClan(request, "edition_error", CreateClanPresenter.ModeRecoverEdit);
                });
        }

        /// <summary>
        /// The clan screen needs a Clan object, so Cancel fetches the clan by Id first. Nothing
        /// navigates if that fetch fails or emits nothing.
        /// </summary>
        public void OnCancelPressed() {
            getClanById.Execute(theClan.Id)
                .Subscribe(clan => {
                    navigator.NavigateToMyClanScreen(clan, Referral);
                });
        }

        public string GetActionButtonText() {
            return "TID_save";
        }

        /// <summary>
        /// Emits a single update conversion with the Leader role and an empty list, regardless of
        /// what the request holds.
        /// </summary>
        public IObservable<AnalyticsEvent> GetActionAnalyticsEvent(CreateClanRequest request) {
            return Observable.Return<AnalyticsEvent>(ConversionUpdateClanAnalyticsEvent.Create(Role.Leader.ToString(),
                                                                               new List<string>()));
        }

        public string GetModeTitleText() {
            return "TID_clan_edit";
        }
    }
}
