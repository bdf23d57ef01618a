/*
 * Serves a fixed in-memory feed: four Announcement cards for the news list and four Triviatopia
 * cards for the episode list, all with creation timestamp 0. OnNewsChange signals once, so a count
 * action built on this feed emits one value; with nothing saved, both count actions would emit 4.
 * NewsFeedRepositoryFactory.LocalNewsFeedRepository creates a new instance on every call.
 */
using System.Collections.Generic;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class LocalNewsFeed : NewsFeed
    {
        /// <summary>
        /// Every entry has Announcement content, so IsAnnouncement is true and IsVideo false for
        /// all four, including the second card that carries a video link.
        /// </summary>
        private readonly List<New> news = new List<New>
            {
                new New(CardType.Classic, "fakecard", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, null, ContentType.Announcement, string.Empty),
                new New(CardType.CaptionedImage, "fakecard2", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, "https://youtu.be/JP-IP1_OXY4", ContentType.Announcement, string.Empty),
                new New(CardType.Classic, "fakecard4", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, null, ContentType.Announcement, string.Empty),
                new New(CardType.Classic, "fakecard5", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, null, ContentType.Announcement, string.Empty)
            };

        /// <summary>
        /// Every entry has Triviatopia content, so IsVideo is true for all four even where VideoUri
        /// is null; the episode labels are "1", "2", "4" and "5", and the ids repeat those of the
        /// news list.
        /// </summary>
        private readonly List<New> episodes = new List<New>
            {
                new New(CardType.CaptionedImage, "fakecard", "This is a local episode", "An episode has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, "https://youtu.be/JP-IP1_OXY4", ContentType.Triviatopia, "1"),
                new New(CardType.CaptionedImage, "fakecard2", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, "https://youtu.be/JP-IP1_OXY4", ContentType.Triviatopia, "2"),
                new New(CardType.Classic, "fakecard4", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, null, ContentType.Triviatopia, "4"),
                new New(CardType.Classic, "fakecard5", "This is a local fake feed", "A feed has no content.",
                    "https://lh3.googleusercontent.com/sQR0JF5cRrPFQO7XnD5dMwU02UH64TspZZMukEvyTWfoF7wdLqZHZb7ZU_T8WB4CnC0=s180", 0, null, ContentType.Triviatopia, "5")
            };

        public IObservable<Unit> OnNewsChange()
        {
            // Observable.ReturnUnit emits one Unit and completes, so subscribers are notified
            // exactly once.
            return Observable.ReturnUnit();
        }

        public IEnumerable<New> CurrentNews()
        {
            // Returns the list itself; the shown callers copy it with ToList before counting or
            // returning it.
            return news;
        }

        public IEnumerable<New> CurrentTriviatopiaEpisodes()
        {
            return episodes;
        }
    }
}
