/*
 * A mutable pair of country code and name. From copies a Country's Id and Name into a new
 * instance.
 */
using Almenix.Core.Domain.Countries;

namespace Almenix.Core.Actions.Geolocation
{
    public class LocationInfo
    {
        public string CountryCode { get; set;}

        public string CountryName { get; set; }

        public static LocationInfo From(Country country)
        {
            return new LocationInfo { CountryCode = country.Id, CountryName = country.Name };
        }
    }
}
