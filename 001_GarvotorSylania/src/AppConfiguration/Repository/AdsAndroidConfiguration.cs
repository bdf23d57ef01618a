/*
 * Holds the iOS ad setup as two JSON strings, one for the snapshot environment and one for
 * production, with the same shape. Each document first lists mediators, each with an id and app
 * ids under the keys Android and IOS, then placements that pick a mediator through mediatorId.
 * Interstitial and banner placements use the dfp mediator and build their adUnitId from its app
 * id, a slash and a unit name containing ios. The rewarded video placements use iron_source with
 * plain unit names, and the mediators section matches the Android class's string for the same
 * environment. Nothing in this class parses the strings.
 */
namespace Garvotor.Sylania.AppConfiguration.Repository
{
    /// <summary>
    /// Has no instance state; both strings are public static fields, read or assigned without an
    /// instance.
    /// </summary>
    public class AdsAndroidConfiguration
    {
        /// <summary>
        /// Snapshot variant. Inside the verbatim @ literal each doubled quote stands for one quote
        /// character, so edits must keep quotes doubled; a lone quote would end the C# string.
        /// Every placement's mediatorId matches one of the ids in mediators. Banner entries also
        /// carry bannerPosition (top for banner and tabbanner, bottom for questionratebanner) and
        /// bannerSize.
        /// </summary>
        public static string AdsAndroidSnapshot = (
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
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_android_interstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""duel_interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_android_duelointerstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""banner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_android_banner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""tabbanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_android_tabbanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""questionratebanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_SNAPSHOT_NETWORK_CODE/Pocket_android_ratebanner"",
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
        /// AdsAndroidSnapshot only in the mediator app ids and in the dfp-based adUnitId values,
        /// whose prefix follows the dfp app id. The rewarded video unit names are identical.
        /// </summary>
        public static string AdsAndroidProd = (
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
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_android_interstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""duel_interstitial"",
            ""format"": ""interstitial"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_android_dueloInterstitial"",
            ""mediatorId"": ""dfp""
        },
        {
            ""id"": ""banner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_android_banner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""tabbanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_android_tabbanner"",
            ""mediatorId"": ""dfp"",
            ""bannerPosition"": ""top"",
            ""bannerSize"": ""banner""
        },
        {
            ""id"": ""questionratebanner"",
            ""format"": ""banner"",
            ""adUnitId"": ""/DFP_PROD_NETWORK_CODE/Pocket_android_ratebanner"",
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
