namespace Garvotor.Sylania.AppConfiguration.Repository
{
    /// <summary>
    /// Has no instance state; both strings are public static fields, so callers read or assign them
    /// without creating an object.
    /// </summary>
    public class AdsIosConfiguration
    {
        /// <summary>
        /// Snapshot variant. Because this is a verbatim @ literal, each doubled quote is one quote
        /// character in the resulting JSON, and a lone quote would end the C# string early. It has
        /// nine placements: two interstitials, three banners (banner and tabbanner at top,
        /// questionratebanner at bottom, all sized banner) and four rewarded videos. Each
        /// mediatorId names one of the two mediator ids declared above it.
        /// </summary>
        public static string AdsIosSnapshot = (
       @"{
    ""mediators"": [
        {
            ""id"": ""iron_source"",
            ""appIds"": {
                ""Android"": ""IRONSOURCE_SNAPSHOT_ANDROID_APP_KEY"",
                ""IOS"": ""IRONSOURCE_SNAPSHOT_IOS_APP_KEY""
            }
        },
        {
            ""id"": ""dfp"",
            ""appIds"": {
                ""Android"": ""/DFP_SNAPSHOT_NETWORK_CODE"",
                ""IOS"": ""/DFP_SNAPSHOT_NETWORK_CODE""
            }
        }
    ],
    ""placements"": [
        {
            ""id"": ""interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_ios_interstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""duel_interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_ios_duelointerstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""banner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_ios_banner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""tabbanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_ios_tabbanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""questionratebanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_ios_ratebanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""bottom"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""classic-duplicate-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""Achievements"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""out-of-lives-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""OutOfLives"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""reward-roulette"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""RewardRoulette"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""another-chance-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""AnotherChance"",
            ""mediatorId"": ""iron_source""
        }
    ]
}");

        /// <summary>
        /// Production variant with the same nine placements in the same order. It differs from
        /// AdsIosSnapshot only in the mediator app ids and in the dfp-based adUnitId values, whose
        /// prefix follows the dfp app id. The rewarded video unit names and the banner position and
        /// size settings are identical.
        /// </summary>
        public static string AdsIosProd = (
        @"{
    ""mediators"": [
        {
            ""id"": ""iron_source"",
            ""appIds"": {
                ""Android"": ""IRONSOURCE_PROD_ANDROID_APP_KEY"",
                ""IOS"": ""IRONSOURCE_PROD_IOS_APP_KEY""
            }
        },
        {
            ""id"": ""dfp"",
            ""appIds"": {
                ""Android"": ""/DFP_PROD_NETWORK_CODE"",
                ""IOS"": ""/DFP_PROD_NETWORK_CODE""
            }
        }
    ],
    ""placements"": [
        {
            ""id"": ""interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_ios_interstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""duel_interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_ios_dueloInterstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""banner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_ios_banner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""tabbanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_ios_tabbanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""questionratebanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_ios_ratebanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""bottom"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""classic-duplicate-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""Achievements"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""out-of-lives-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""OutOfLives"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""reward-roulette"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""RewardRoulette"",
            ""mediatorId"": ""iron_source""
        },
        {
            ""id"": ""another-chance-reward"",
            ""format"": ""rewardedvideo"",
            ""adUnitId"": ""AnotherChance"",
            ""mediatorId"": ""iron_source""
        }
    ]
}");
    }
}
