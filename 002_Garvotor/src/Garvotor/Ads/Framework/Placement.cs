/*
 * Configuration for one ad slot. Id is the key AdsService uses for lookups, Format selects the
 * handler type, and MediatorId selects the first provider that supports it. AdUnitId and the
 * banner fields are carried for providers; BannerPosition defaults to Bottom and BannerSize to
 * Banner when not given.
 */
using Garvotor.Ads.Providers;

namespace Garvotor.Ads.Framework
{
    public class Placement
    {
        public Placement(
            string id,
            Format format,
            string adUnitId,
            string mediatorId,
            CustomBannerPosition customBannerPosition = null,
            BannerPosition bannerPosition = BannerPosition.Bottom,
            BannerSize bannerSize = BannerSize.Banner
        )
        {
            Id = id;
            Format = format;
            AdUnitId = adUnitId;
            // Must match an id in some provider's SupportedMediators, or Request reports a
            // configuration error.
            MediatorId = mediatorId;
            CustomBannerPosition = customBannerPosition;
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

        /// <summary>
        /// Screen coordinates for a banner; null places it at BannerPosition.
        /// </summary>
        public CustomBannerPosition CustomBannerPosition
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
