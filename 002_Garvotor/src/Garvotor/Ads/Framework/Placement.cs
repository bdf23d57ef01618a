using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Framework
{
    /// <summary>
    /// Configured ad slot; MediatorId selects the provider, and the banner settings default to a
    /// standard banner at the bottom.
    /// </summary>
    public class Placement
    {
        public Placement(
            string id,
            Format format,
            string adUnitId,
            string mediatorId,
            BannerPosition bannerPosition = BannerPosition.Bottom,
            BannerSize bannerSize = BannerSize.Banner
        )
        {
            Id = id;
            Format = format;
            AdUnitId = adUnitId;
            // Must match an entry in some provider's SupportedMediators, or requests report a
            // configuration error.
            MediatorId = mediatorId;
            BannerPosition = bannerPosition;
            BannerSize = bannerSize;
        }

        public string Id
        {
            get;
            private set;
        }

        public Format Format
        {
            get;
            private set;
        }

        public string AdUnitId
        {
            get;
            private set;
        }

        public string MediatorId
        {
            get;
            private set;
        }

        public BannerPosition BannerPosition
        {
            get;
            private set;
        }

        public BannerSize BannerSize
        {
            get;
            private set;
        }
    }
}
