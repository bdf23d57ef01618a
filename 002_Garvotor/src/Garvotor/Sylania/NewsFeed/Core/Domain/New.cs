/*
 * Holds one feed card: its layout type, texts, image and video links, episode label and creation
 * date. The content kind stays private and is exposed only through the IsAnnouncement and IsVideo
 * checks.
 */
using System;

namespace Garvotor.Sylania.NewsFeed.Core.Domain
{
    public class New
    {
        public CardType Type { get; private set; }
        private ContentType Content { get; set; }
        public string Id { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string ImageUrl { get; private set; }
        public DateTime CreationDate { get; private set; }
        public string VideoUri { get; private set; }
        public string Episode { get; private set; } 

        public New(CardType type, string id, string title, string message, string imageUrl, long creationTimestampInSeconds, string videoUri, ContentType contentType, string episode)
        {
            Type = type;
            Id = id;
            Title = title;
            Message = message;
            ImageUrl = imageUrl;
            VideoUri = videoUri;
            Content = contentType;
            Episode = episode;
            // The timestamp arrives in seconds and is scaled to milliseconds before the ToDateTime
            // extension, so 1 becomes 1000.
            var creationTimestampInMillis = creationTimestampInSeconds * 1000;
            CreationDate = creationTimestampInMillis.ToDateTime();
        }

        public bool IsAnnouncement =>
            Content == ContentType.Announcement;

        /// <summary>
        /// Depends only on the content kind, not on VideoUri: a card with a video link but
        /// Announcement content is not a video.
        /// </summary>
        public bool IsVideo =>
            Content == ContentType.Triviatopia;

        public override string ToString()
        {
            // Leaves out VideoUri, Episode and the content kind.
            return $"{Type} Id: {Id}, Title: {Title}, Message: {Message}, ImageUrl: {ImageUrl}, CreationDate: {CreationDate.ToShortDateString()}";
        }
    }
}
