using System.Globalization;
using UniRx;

namespace Commons.Infrastucture.GeoIpLocation
{
    /// <summary>
    /// Finds the player's country. With no lookup service to ask here, it takes the region the
    /// device is set to; a device with no region gives nothing, so the callers fall back to their
    /// default country.
    /// </summary>
    public class GetGeoIp
    {
        public IObservable<GeoIpInformation> Execute()
        {
            var region = RegionInfo.CurrentRegion;
            if (region.TwoLetterISORegionName.Length != 2 || region.TwoLetterISORegionName == "IV")
            {
                return Observable.Empty<GeoIpInformation>();
            }
            return Observable.Return(new GeoIpInformation
            {
                CountryCode = region.TwoLetterISORegionName,
                CountryName = region.EnglishName
            });
        }
    }
}
