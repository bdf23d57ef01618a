using System.Globalization;
using UniRx;

namespace Commons.Infrastucture.GeoIpLocation
{
    /// <summary>
    /// The player's country. No geo-IP web service can be reached here, so the country is the
    /// device's region setting.
    /// </summary>
    public class GetGeoIp
    {
        public IObservable<GeoIpInformation> Execute()
        {
            return Observable.Start(() =>
            {
                var region = RegionInfo.CurrentRegion;
                return new GeoIpInformation(region.TwoLetterISORegionName, region.EnglishName);
            });
        }
    }
}
