/*
 * Holds a country as a two-letter code and a name, both fixed at construction and read-only
 * afterwards.
 */
namespace Commons.Infrastucture.GeoIpLocation
{
    public class GeoIpInformation
    {
        public GeoIpInformation(string countryCode, string countryName)
        {
            CountryCode = countryCode;
            CountryName = countryName;
        }

        public string CountryCode { get; private set; }

        public string CountryName { get; private set; }
    }
}
