/*
 * Kinds of content a news feed item can carry.
 */
namespace Garvotor.Sylania.NewsFeed.Core.Domain
{
    public enum ContentType
    {
        Triviatopia, Announcement
    }
}
