/*
 * Adapts the geo-IP lookup to LocationService by copying each result's country code and country
 * name into a new LocationInfo.
 */
using UniRx;
using Commons.Infrastucture.GeoIpLocation;

namespace Almenix.Core.Actions.Geolocation
{
    public class GeoIpService : LocationService
    {
        public GetGeoIp getGeoIp;

        public GeoIpService(GetGeoIp getGeoIp)
        {
            this.getGeoIp = getGeoIp;
        }

        /// <summary>
        /// Emits one LocationInfo per geo-IP result. Any other fields of that result are dropped.
        /// </summary>
        public IObservable<LocationInfo> GetLocation()
        {
            return getGeoIp.Execute()
                           .Select(geoIpInformation => new LocationInfo
                           {
                               CountryCode = geoIpInformation.CountryCode,
                               CountryName = geoIpInformation.CountryName
                           });
        }
    }
}
