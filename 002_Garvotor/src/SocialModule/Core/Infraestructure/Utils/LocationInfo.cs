/*
 * Carries a country code and a country name. From copies a Country's Id into CountryCode and its
 * Name into CountryName.
 */
namespace SocialModule.Core.Infraestructure.Utils
{
    public class LocationInfo
    {
        public LocationInfo() {}

        public string CountryCode { get; set; }
        public string CountryName { get; set; }

        public static LocationInfo From(Country country)
        {
            return new LocationInfo()
            {
                CountryCode = country.Id,
                CountryName = country.Name
            };
        }
    }
}
