/*
 * Receives the list of countries to show for selection.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Countries;
using UniRx;

namespace Almenix.Presentation.Clans.Countries
{
    public interface SelectCountryView
    {
        void AddCountries(IList<Country> countryList);
    }
}
