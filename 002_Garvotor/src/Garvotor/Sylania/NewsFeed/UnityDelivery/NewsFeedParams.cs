/*
 * Shared string constants used as news feed parameter names and values.
 */
namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    internal static class NewsFeedParams
    {
        public const string Type = "type";
        public const string Triviatopia = "triviatopia";
        public const string Episode = "episode";
    }
}
