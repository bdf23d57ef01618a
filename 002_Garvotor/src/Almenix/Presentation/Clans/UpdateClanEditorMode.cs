/*
 * Editor mode used when an existing clan is edited rather than created. It fills the editor from
 * the clan held in memory and sends the edited request to the clan update action. It reports which
 * fields changed for analytics, and on failure it shows a popup that leads to the recover screen.
 * The texts it returns for the title and the action button are resource ids, not translated
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Infrastructure.Clans.Dtos;
using Almenix.Presentation.Navigations;
using Garvotor.I18n;
using UniRx;
using UnityEngine.Assertions;

namespace Almenix.Presentation.Clans
{
    internal class UpdateClanEditorMode : ClanEditorMode
    {
        private readonly Clan theClan;
        private readonly UpdateClan updateClan;
        private readonly I18nTexts i18NTexts;
        private readonly Navigator navigator;

        public UpdateClanEditorMode(Clan theClan, UpdateClan updateClan, I18nTexts i18NTexts, Navigator navigator)
        {
            this.theClan = theClan;
            this.updateClan = updateClan;
            this.i18NTexts = i18NTexts;
            this.navigator = navigator;
        }

        public string Referral
        {
            // Referral tag passed along when navigating back to the clan screen.
            get { return "edit_clan"; }
        }

        public IObservable<ClanModel> GetClanModel()
        {
            // Builds the model synchronously from the clan in memory, so the observable emits once
            // and completes at once.
            return Observable.Return((ClanModel) new InfoClanDto
            {
                code = theClan.Id,
                name = theClan.Name,
                type = theClan.ClanType.ToString(),
                description = theClan.Description,
                emblem = theClan.Emblem.Id,
                location = theClan.Location.Id,
                members = CreateMembersList(theClan.Members).ToArray()
            });
        }

        /// <summary>
        /// Role is sent both as the enum name and as text localized through the role's resource id.
        /// </summary>
        private List<MemberDto> CreateMembersList(List<Member> members)
        {
            return members.Select(member => new MemberDto
            {
                id = member.Id,
                name = member.Name,
                role = member.Role.ToString(),
                roleLocalizated = i18NTexts.GetText(member.Role.GetResourceId()),
                score = member.Score
            }).ToList();
        }

        public IObservable<Clan> DoAction(CreateClanRequest request)
        {
            // Writes the clan id into the caller's request, so the update targets this clan
            // whatever id the request held.
            request.Id = theClan.Id;
            return updateClan.Execute(request)
                .Select(_ => theClan);
        }

        public void HandleException(CreateClanRequest request, Exception exception)
        {
            // Every failure leads to the same popup; the exception itself is not inspected.
            ShowNotAbleToCreateClanPopup(request);
        }

        public void OnCancelPressed()
        {
            navigator.NavigateToMyClanScreen(theClan, Referral);
        }

        private void ShowNotAbleToCreateClanPopup(CreateClanRequest request)
        {
            // Only a Confirmed popup result opens the recover screen, which gets the unsaved
            // request so the user's edits are kept.
            navigator.ShowMessagePopup(i18NTexts.GetText("TID_clan_unable_to_complete"))
                .Where(popupEvent => PopupEvent.Confirmed.Equals(popupEvent))
                .Subscribe(_ => navigator.NavigateToRecoverCreateClan(request, "edition_error", "recoverEditMode"));
        }

        public string GetActionButtonText()
        {
            return "TID_save";
        }

        public IObservable<AnalyticsEvent> GetActionAnalyticsEvent(CreateClanRequest request)
        {
            // Reports the logged-in user's role in this clan together with the list of changed
            // fields.
            return Observable.Return((AnalyticsEvent) ConversionUpdateClanAnalyticsEvent.Create(
                theClan.GetMemberRole(UserConfigurations.LoggedUserId).ToString(),
                CalculateFieldsChanged(theClan, request)));
        }

        /// <summary>
        /// Compares the stored clan with the request one field at a time, in a fixed order. If only
        /// the name and the location differ, the result is ["clan_name", "clan_location"]; if
        /// nothing differs, it is empty.
        /// </summary>
        private IList<string> CalculateFieldsChanged(Clan clan, CreateClanRequest request)
        {
            IList<string> fieldsChanged = new List<string>();

            if (!clan.Name.Equals(request.Name))
            {
                fieldsChanged.Add("clan_name");
            }

            if (!clan.Emblem.Id.Equals(request.EmblemId))
            {
                fieldsChanged.Add("clan_badge");
            }

            if (!clan.Description.Equals(request.Description))
            {
                fieldsChanged.Add("clan_description");
            }

            if (!clan.ClanType.Equals(request.ClanType))
            {
                fieldsChanged.Add("clan_description");
            }

            if (!clan.Location.Id.Equals(request.LocationId))
            {
                fieldsChanged.Add("clan_location");
            }

            return fieldsChanged;
        }

        public string GetModeTitleText()
        {
            return "TID_clan_edit";
        }
    }
}
