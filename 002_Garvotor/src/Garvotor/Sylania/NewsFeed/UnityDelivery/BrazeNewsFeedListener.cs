/*
 * Receives the Braze news feed as a message string, converts its cards into New items and
 * publishes them through a reactive list. Awake asks the native SDK for a refresh on iOS and
 * Android. NewsFeedReceived parses the reply, replaces the whole list and so signals OnNewsChange
 * subscribers. CurrentNews and CurrentTriviatopiaEpisodes filter whatever list is current at call
 * time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Appboy;
using Appboy.Models;
using Appboy.Models.Cards;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using Garvotor.Sylania.NewsFeed.Infrastructure;
using UniRx;
using UnityEngine;
using UnityEngine.Scripting;

namespace Garvotor.Sylania.NewsFeed.UnityDelivery
{
    public class BrazeNewsFeedListener : MonoBehaviour, NewsFeed.Infrastructure.NewsFeed
    {       
        private Feed feed;
        /// <summary>
        /// Holds the latest converted cards; it starts empty and is replaced, not mutated, on each
        /// successful receipt.
        /// </summary>
        private readonly ReactiveProperty<List<New>> newsFeed = new ReactiveProperty<List<New>>(new List<New>());

        private void Awake()
        {
            RefreshNewsFeed();
        }

        /// <summary>
        /// Preserve keeps this method through Unity code stripping, since no shown code calls it.
        /// </summary>
        [Preserve]
        public void NewsFeedReceived(string message)
        {
            try
            {
                Debug.LogFormat("AppboyCallbacks.NewsFeedReceived() message: {0}", message);
                feed = new Feed(message);
                
                var cards = new List<New>();                

                foreach (Card card in feed.Cards)
                {
                    Debug.LogFormat("Card: {0}", card);
                    New newsFeedCard = BuildNewsFeedCard(card);
                    // Unsupported card types come back null and are left out rather than stopping
                    // the loop.
                    if (newsFeedCard != null) cards.Add(newsFeedCard);
                }

                // A new list reference, so the property sees a change and notifies; on a parsing
                // error this line is skipped and the previous list stays.
                newsFeed.Value = cards;
            }
            catch (Exception exception)
            {
                Debug.LogErrorFormat("AppboyCallbacks.NewsFeedReceived() -> Error processing received newsfeed {0}",
                    message);
                Debug.LogException(exception);
            }
        }

        private static New BuildNewsFeedCard(Card card)
        {
            var contentType = GetContentType(card);

            if (card is ClassicCard)
            {
                var classicCard = (ClassicCard)card;
                return new New(CardType.Classic, classicCard.ID, classicCard.Title, classicCard.Description,
                                classicCard.ImageUrl, classicCard.Created, classicCard.Url, contentType, GetEpisode(card, classicCard.Url));
            }

            if (card is CaptionedImageCard)
            {
                var captionedImageCard = (CaptionedImageCard)card;
                return new New(CardType.CaptionedImage, captionedImageCard.ID, captionedImageCard.Title, captionedImageCard.Description,
                               captionedImageCard.ImageUrl, captionedImageCard.Created, captionedImageCard.Url, contentType, GetEpisode(card, captionedImageCard.Url));
            }

            if (card is BannerCard)
            {
                var bannerCard = (BannerCard)card;
                return new New(CardType.Banner, bannerCard.ID, string.Empty, string.Empty, bannerCard.ImageUrl, bannerCard.Created, bannerCard.Url, contentType, GetEpisode(card,bannerCard.Url));
            }

            Debug.LogErrorFormat("Unhandled news feed card type received: {0}", card.GetType().Name);
            return null;
        }        

        /// <summary>
        /// Uses the extras' episode value, or the given URL when extras are missing or have no
        /// episode key.
        /// </summary>
        private static string GetEpisode(Card card, string videoUrl)
        {
            if (card.Extras == null || !card.Extras.ContainsKey("episode")) return videoUrl;

            return card.Extras["episode"];
        }

        private static ContentType GetContentType(Card card)
        {
            // Only the exact extras value triviatopia yields Triviatopia; missing extras or any
            // other value mean Announcement.
            if (card.Extras == null || !card.Extras.ContainsKey("type")) return ContentType.Announcement;

            return card.Extras["type"] == "triviatopia" ? ContentType.Triviatopia : ContentType.Announcement;
        }

        private static void RefreshNewsFeed()
        {
            // On other platforms, such as the editor, no refresh is requested and the list stays
            // empty until a message arrives.
            if (AppRunningOnIosOrAndroid())
            {
                AppboyBinding.RequestFeedRefresh();
            }
        }

        private static bool AppRunningOnIosOrAndroid()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer ||
                   Application.platform == RuntimePlatform.Android;
        }

        public IObservable<Unit> OnNewsChange()
        {
            return newsFeed.AsUnitObservable();
        }

        public IEnumerable<New> CurrentNews()
        {
            // Where runs lazily, but over the list held at this call; a later refresh replaces the
            // list and does not change this result.
            IEnumerable<New> news = newsFeed.Value.Where(aNew => aNew.IsAnnouncement);
            return news;

        }

        public IEnumerable<New> CurrentTriviatopiaEpisodes()
        {
            IEnumerable<New> news = newsFeed.Value.Where(aNew => aNew.IsVideo);
            return news;
        }
    }
}
