namespace Garvotor.Sylania.Ads.Core.Domain
{
    /// <summary>
    /// Counts of interstitials, rewarded videos and banners shown and clicked, kept per player.
    /// </summary>
    public interface AdCounterRepository
    {
        int InterstitialTimesShown();
        int InterstitialTimesClicked();
        int VideoRewardTimesShown();
        int VideoRewardTimesClicked();
        int BannerTimesClicked();
        void AddInterstitialShow();
        void AddInterstitialClick();
        void AddVideoRewardShow();
        void AddVideoRewardClick();
        void AddBannerClick();
    }
}
