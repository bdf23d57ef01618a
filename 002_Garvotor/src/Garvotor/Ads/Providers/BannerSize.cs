/*
 * Serializable set of banner size options that a caller can pick from.
 */
using System;

namespace Garvotor.Ads.Providers
{
    [Serializable]
    public enum BannerSize
    {
        Banner,
        MediumRectangle,
        IABBanner,
        Leaderboard,
        Smart
    }
}
