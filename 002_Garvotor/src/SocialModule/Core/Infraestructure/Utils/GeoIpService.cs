/*
 * Adapts the geo-IP lookup to LocationService. Each result of GetGeoIp.Execute becomes a
 * LocationInfo that keeps only the country code and the country name.
 */
using Commons.Infrastucture.GeoIpLocation;
using UniRx;

namespace SocialModule.Core.Infraestructure.Utils
{
    public class GeoIpService : LocationService
    {
        public GetGeoIp getGeoIp;

        public GeoIpService(GetGeoIp getGeoIp)
        {
            this.getGeoIp = getGeoIp;
        }

        public IObservable<LocationInfo> GetLocation()
        {
            return getGeoIp.Execute().Select(geoIpInformation => new LocationInfo
            {
                CountryCode = geoIpInformation.CountryCode,
                CountryName = geoIpInformation.CountryName
            });
        }
    }
}
