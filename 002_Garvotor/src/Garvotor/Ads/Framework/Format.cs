/*
 * Names the three ad formats: banner, interstitial and rewarded video.
 */
namespace Garvotor.Ads.Framework
{
    public enum Format
    {
        Banner,
        Interstitial,
        RewardedVideo
    }
}
