/*
 * Loads all countries for the picker view, replaces each name with its localized text, and hands
 * the view a single sorted list in which the configured default country comes first.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Countries;
using Commons.Extensions;
using Garvotor.I18n;
using UniRx;

namespace Almenix.Presentation.Clans.Countries {
    public class SelectCountryPresenter {
        private readonly CountryService countryService;
        private readonly I18nTexts i18NTexts;
        private readonly SelectCountryView view;

        public SelectCountryPresenter(SelectCountryView view, CountryService countryService, I18nTexts i18NTexts) {
            this.countryService = countryService;
            this.view = view;
            this.i18NTexts = i18NTexts;
        }

        /// <summary>
        /// ToList gathers the localized countries into one list when the GetAll stream completes,
        /// so the view receives a single AddCountries call.
        /// </summary>
        public void OnStart() {
            countryService.GetAll()
                            .Select(MapCountryLocalizedName)
                            .ToList()
                            .Subscribe(SortAndRenderInView);
        }

        private void SortAndRenderInView(IList<Country> countries) {
            view.AddCountries(SortCountries(countries));
        }

        /// <summary>
        /// The default country always sorts first. The rest are ordered by ordinal comparison of
        /// their localized names, which is case-sensitive: "Zambia" sorts before "alemania" because
        /// uppercase letters have lower code points.
        /// </summary>
        private static List<Country> SortCountries(IList<Country> countries) {
            return countries.Sort((a, b) => {
                var aIsDefault = a.Id.Equals(Configuration.DefaultCountry.Id);
                var bIsDefault = b.Id.Equals(Configuration.DefaultCountry.Id);
                if (aIsDefault != bIsDefault) {
                    return aIsDefault ? -1 : 1;
                }
                return string.Compare(a.Name, b.Name, StringComparison.Ordinal);
            });
        }

        /// <summary>
        /// Builds a new Country with the same id and the name looked up as an i18n key, leaving the
        /// source object unchanged.
        /// </summary>
        private Country MapCountryLocalizedName(Country country) {
            return new Country(country.Id, i18NTexts.GetText(country.Name));
        }
    }
}
