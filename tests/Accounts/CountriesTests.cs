/*
 * Builds the settings country list from every country code, with a translator that knows only the
 * names for es, de and at. Countries without a translation keep a name starting with "TID_" and
 * are filtered out. The remaining three must come out ordered by translated name, with codes
 * uppercase although the translation keys use lowercase.
 */
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Translation;
using Xunit;

namespace Tests.Accounts
{
    public class CountriesTests
    {
        [Fact]
        public void TheSettingsCountryListNamesEachCountryInTheGameLanguageInAlphabeticalOrder()
        {
            var translator = new MapTranslator(Map.Of(
                Entry.Create("TID_country_es", "Spain"),
                Entry.Create("TID_country_de", "Germany"),
                Entry.Create("TID_country_at", "Austria")));

            var countries = new RetrieveCountries(new AllCountryCodes(), new RetrieveCountryNames(translator))
                .Execute();

            // Untranslated countries keep their key as the name, so this filter keeps only the
            // three mapped ones.
            var named = countries.Where(country => !country.Name.StartsWith("TID_")).ToList();
            // The names sort as Austria, Germany, Spain, so the codes follow as AT, DE, ES; the
            // order is by name, not by the order in the map.
            Assert.Equal(new[] { "AT", "DE", "ES" }, named.Select(country => country.Code));
            Assert.Equal(new[] { "Austria", "Germany", "Spain" }, named.Select(country => country.Name));
        }

        // The repository's constructor is for the game's own assembly (Context builds it); a subclass reaches it.
        private class AllCountryCodes : CountryCodesRepository
        {
        }
    }
}
