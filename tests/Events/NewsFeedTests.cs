/*
 * Feeds Braze card JSON into BrazeNewsFeedListener and checks what RequestNewsFeed returns and
 * what RequestNewNewsFeedCount reports. The unseen count is kept in MemoryStorage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using Garvotor.Sylania.NewsFeed.UnityDelivery;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Events
{
    public class NewsFeedTests
    {
        /// <summary>
        /// Four cards: a classic, a captioned image with extras and a video url, a banner and a
        /// bare text_announcement.
        /// </summary>
        private const string TwoNews = @"{""cards"":[
            {""type"":""classic"",""id"":""a"",""created"":1600000000,""title"":""Season"",""description"":""New season"",""image"":""http://127.0.0.1/a.png"",""url"":""""},
            {""type"":""captioned_image"",""id"":""b"",""created"":1600000100,""extras"":{""type"":""triviatopia"",""episode"":""3""},""title"":""Ep"",""description"":""Episode 3"",""image"":""http://127.0.0.1/b.png"",""url"":""https://youtu.be/x""},
            {""type"":""banner"",""id"":""c"",""created"":1600000200,""image"":""http://127.0.0.1/c.png"",""url"":""""},
            {""type"":""text_announcement"",""id"":""d""}]}";

        /// <summary>
        /// Drops the captioned image and adds a new classic card e.
        /// </summary>
        private const string ThreeNews = @"{""cards"":[
            {""type"":""classic"",""id"":""a"",""created"":1600000000,""title"":""Season"",""description"":""New season"",""image"":""http://127.0.0.1/a.png"",""url"":""""},
            {""type"":""banner"",""id"":""c"",""created"":1600000200,""image"":""http://127.0.0.1/c.png"",""url"":""""},
            {""type"":""classic"",""id"":""e"",""created"":1600000300,""title"":""Cup"",""description"":""Weekend cup"",""image"":""http://127.0.0.1/e.png"",""url"":""""}]}";

        [Fact]
        public void TheBadgeCountsTheAnnouncementsNotYetSeen()
        {
            var feed = new GameObject("news").AddComponent<BrazeNewsFeedListener>();
            var storage = new MemoryStorage();
            var badge = new List<int>();

            feed.NewsFeedReceived(TwoNews);
            // This subscription stays live while the feed is opened and is disposed before new
            // cards arrive, so it records only the count before opening.
            var beforeOpening = new RequestNewNewsFeedCount(feed, storage).Execute().Subscribe(badge.Add);
            // Only cards a and c come back from the four.
            List<New> seen = new RequestNewsFeed(feed, storage).Execute();
            beforeOpening.Dispose();
            feed.NewsFeedReceived(ThreeNews);
            // Opening the feed stored a and c as seen, so of a, c and e only e counts: the badge
            // goes from 2 to 1.
            new RequestNewNewsFeedCount(feed, storage).Execute().Subscribe(badge.Add);

            Assert.Equal(new[] { "a", "c" }, seen.Select(aNew => aNew.Id));
            // The created value is read as Unix seconds in UTC.
            Assert.Equal(new DateTime(2020, 9, 13, 12, 26, 40, DateTimeKind.Utc), seen[0].CreationDate);
            Assert.Equal(new[] { 2, 1 }, badge);
        }
    }
}
