/*
 * Maps country codes to their translated names and keeps the map after the first call that builds
 * a non-empty one. The translation key for each code comes from its lowercased form.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Translation;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveCountryNames
    {
        private readonly Translator translator;
        private Dictionary<string, string> countryNames;

        protected RetrieveCountryNames()
        {
            
        }

        public RetrieveCountryNames(Translator translator)
        {
            this.translator = translator;
            this.countryNames = new Dictionary<string, string>();
        }

        public virtual Dictionary<string, string> GetAll(IEnumerable<string> countryCodes)
        {
            // The map is rebuilt only while it is empty. Once filled, later calls return it and
            // ignore the codes passed in; an empty code list leaves it empty, so the next call
            // tries again.
            if (countryNames.IsEmpty())
            {
                countryNames = LazyInit(countryCodes);
            }

            return countryNames;
        }

        private Dictionary<string, string> LazyInit(IEnumerable<string> countryCodes)
        {
            // ToDictionary throws on duplicate codes.
            return countryCodes.ToDictionary(countryId => countryId, TranslateCountry);
        }

        private string TranslateCountry(string countryId)
        {
            // For example, "ES" becomes the key "TID_country_es".
            return translator.TranslateByPosition("TID_country_" + countryId.ToLower());
        }
    }
}
