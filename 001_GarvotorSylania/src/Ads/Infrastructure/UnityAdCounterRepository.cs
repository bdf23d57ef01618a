/*
 * Persists per-player ad counters in Unity PlayerPrefs: interstitial shows and clicks, rewarded
 * video shows and clicks, and banner clicks. Each key is the player id followed by a fixed suffix,
 * so different players' counters are kept apart. Readers default to 0 for a missing key. Each Add
 * method reads the current count and writes it back plus one.
 */
using Garvotor.Sylania.Ads.Core.Domain;
using Garvotor.Sylania.Authentication.Core;
using Functional.Maybe;
using UnityEngine;

namespace Garvotor.Sylania.Ads.Infrastructure
{
    public class UnityAdCounterRepository : AdCounterRepository
    {
        private readonly PlayerDetails playerDetails;

        public UnityAdCounterRepository(PlayerDetails playerDetails)
        {
            this.playerDetails = playerDetails;
        }

        public int InterstitialTimesShown()
        {
            return PlayerPrefs.GetInt(InterstitialShownKey(), 0);
        }

        public int InterstitialTimesClicked()
        {
            return PlayerPrefs.GetInt(InterstitialClickedKey(), 0);
        }

        public int VideoRewardTimesShown()
        {
            return PlayerPrefs.GetInt(VideoRewardShownKey(), 0);
        }

        public int VideoRewardTimesClicked()
        {
            return PlayerPrefs.GetInt(VideoRewardClickedKey(), 0);
        }

        public int BannerTimesClicked()
        {
            return PlayerPrefs.GetInt(BannerClickedKey(), 0);
        }

        /// <summary>
        /// Example: with no stored value the read gives 0 and 1 is written, and the next call
        /// writes 2.
        /// </summary>
        public void AddInterstitialShow()
        {
            PlayerPrefs.SetInt(InterstitialShownKey(), InterstitialTimesShown() + 1);
        }

        public void AddInterstitialClick()
        {
            PlayerPrefs.SetInt(InterstitialClickedKey(), InterstitialTimesClicked() + 1);
        }

        public void AddVideoRewardShow()
        {
            PlayerPrefs.SetInt(VideoRewardShownKey(), VideoRewardTimesShown() + 1);
        }

        public void AddVideoRewardClick()
        {
            PlayerPrefs.SetInt(VideoRewardClickedKey(), VideoRewardTimesClicked() + 1);
        }

        public void AddBannerClick()
        {
            PlayerPrefs.SetInt(BannerClickedKey(), BannerTimesClicked() + 1);
        }

        /// <summary>
        /// Keys are built from the current player id, so only that player's counters are removed,
        /// or the fallback ones when no id is present.
        /// </summary>
        public void Clear()
        {
            PlayerPrefs.DeleteKey(InterstitialShownKey());
            PlayerPrefs.DeleteKey(InterstitialClickedKey());
            PlayerPrefs.DeleteKey(VideoRewardShownKey());
            PlayerPrefs.DeleteKey(VideoRewardClickedKey());
            PlayerPrefs.DeleteKey(BannerClickedKey());
        }

        private string InterstitialShownKey()
        {
            // With id 42 the key is 42/ads_interstitial_shown. Without an id the prefix is the
            // letter x, so all players lacking an id share one set of counters.
            return playerDetails.GetId().SelectOrElse(id => id + "/ads_interstitial_shown", () => "x" + "/ads_interstitial_shown");
        }

        private string InterstitialClickedKey()
        {
            return playerDetails.GetId().SelectOrElse(id => id + "/ads_interstitial_clicked", () => "x" + "/ads_interstitial_clicked");
        }

        private string VideoRewardShownKey()
        {
            return playerDetails.GetId().SelectOrElse(id => id + "/ads_videoreward_shown", () => "x" + "/ads_videoreward_shown");
        }

        private string VideoRewardClickedKey()
        {
            return playerDetails.GetId().SelectOrElse(id => id + "/ads_videoreward_clicked", () => "x" + "/ads_videoreward_clicked");
        }

        private string BannerClickedKey()
        {
            return playerDetails.GetId().SelectOrElse(id => id + "/ads_banner_clicked", () => "x" + "/ads_banner_clicked");
        }
    }
}
