namespace Commons.Infrastucture.GeoIpLocation
{
    /// <summary>
    /// The country a geo-IP lookup found.
    /// </summary>
    public class GeoIpInformation
    {
        public string CountryCode { get; set; }

        public string CountryName { get; set; }
    }
}
