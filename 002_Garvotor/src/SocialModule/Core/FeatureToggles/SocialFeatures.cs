/*
 * Short string keys that FeatureToggle calls use to name social features.
 */
namespace SocialModule.Core.FeatureToggles
{
    public class SocialFeatures
    {
        public const string ItemRequest = "IR";
        public const string UserRanking = "UR";
        public const string ChatSingle = "CS";
        public const string UserProfileNavigation = "PR";
    }
}
