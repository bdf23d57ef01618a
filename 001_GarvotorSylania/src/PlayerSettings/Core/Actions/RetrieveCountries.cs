/*
 * Produces the country list for a picker: every code from the repository, paired with its
 * translated name and sorted by that name.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.PlayerSettings.Core.Domain;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveCountries
    {
        private readonly CountryCodesRepository countryCodesRepository;
        private readonly RetrieveCountryNames retrieveCountryNames;
        
        protected RetrieveCountries()
        {
            
        }

        public RetrieveCountries(CountryCodesRepository countryCodesRepository, RetrieveCountryNames retrieveCountryNames)
        {
            this.countryCodesRepository = countryCodesRepository;
            this.retrieveCountryNames = retrieveCountryNames;
        }

        public virtual List<Country> Execute()
        {
            List<string> countryCodes = countryCodesRepository.GetAll();
            // Countries are built from the pairs in the map that RetrieveCountryNames returns, and
            // that map is cached after its first non-empty build.
            List<Country> countries = retrieveCountryNames.GetAll(countryCodes).Select(country => new Country(country.Key, country.Value)).ToList();

            countries.Sort((country, country1) =>
            {
                // The comparison uses the current culture and ignores case, so "spain" and "Spain"
                // rank as equal; List.Sort is unstable, so equal names may come out in either
                // order.
                return string.Compare(country.Name, country1.Name, System.StringComparison.CurrentCultureIgnoreCase);
            });

            return countries;
        }
    }
}
