/*
 * Clan create and edit form: getters read the current title, description, emblem, location and
 * type, and setters fill those fields and the screen texts.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;

namespace Almenix.Presentation.Clans
{
    public interface CreateClanView
    {
        string GetClanTitle();

        string GetClanDescription();

        string GetSelectedEmblemId();

        string GetSelectedLocationId();

        ClanType GetSelectedClanType();

        void LoadClanTypes(IList<ClanType> clanTypes);

        /// <summary>
        /// The message text comes from the caller rather than being chosen by the view.
        /// </summary>
        void ShowClanNameRequiredError(string errorMessage);

        void HideClanNameRequiredError();

        void CleanValidations();

        void SelectCountry(Country country);

        void SetClanName(string name);

        void SetClanDescription(string description);

        void SelectEmblem(Emblem emblemId);

        void ShowTooltip();

        void HideTooltip();

        void SetFocusOnClanTitleInput();

        /// <summary>
        /// Sets the type selection from an id string and a display text, while GetSelectedClanType
        /// reads it back as a ClanType.
        /// </summary>
        void SetSelectedClanType(string clanTypeId, string text);

        void SetActionButtonLocalizationKey(string text);

        void SetTitleLocalizationKey(string text);
    }
}
