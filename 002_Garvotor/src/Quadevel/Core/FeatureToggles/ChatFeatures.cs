/*
 * Two string constants that name chat features.
 */
namespace Quadevel.Core.FeatureToggles
{
    public class ChatFeatures
    {
        public const string ChatSingle = "chat-single";
        public const string UserProfileNavigation = "user-profile-navigation";
    }
}
