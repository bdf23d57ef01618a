/*
 * Fills the news feed view with cards and handles taps on them. Present picks the card source by
 * the Triviatopia feature flag, sets the matching title, and hands each card to the view once,
 * keyed by Id in visibleCards. A tap on a card with a video URI logs the tap, silences app sound
 * and plays the video. When playback stops, sound returns, the navigator re-enters the screen and
 * the close event is logged for the card held in selectedCard. The view's exit event is forwarded
 * to the navigator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.NewsFeed.Core.Domain;
using UnityEngine;

namespace Garvotor.Sylania.NewsFeed.Presentation
{
    public class NewsFeedPresenter
    {
        private readonly RequestNewsFeed requestNewsFeed;
        private readonly RequestTriviatopiaEpisodes requestTriviatopiaEpisodes;
        private readonly YoutubePlayerGateway youtubePlayerGateway;
        private readonly ToggleAppSoundGateway toggleAppSound;
        private readonly NewsFeedFeatureChecker featureChecker;
        private readonly NewsFeedEventsLogger eventsLogger;
        private readonly NewsFeedNavigator navigator;
        private readonly NewsFeedView view;

        /// <summary>
        /// Every card handed to the view during this presenter's life; it is never cleared, so a
        /// later Present only adds cards whose Id is new.
        /// </summary>
        private readonly List<New> visibleCards = new List<New>();
        /// <summary>
        /// Starts as a placeholder card so selectedCard is never null when read.
        /// </summary>
        private New selectedCard = new New(CardType.Classic, "noid", "fake card", string.Empty, string.Empty, 1, string.Empty, ContentType.Triviatopia, string.Empty); 

        public NewsFeedPresenter(NewsFeedView view, RequestNewsFeed requestNewsFeed,            
                RequestTriviatopiaEpisodes requestTriviatopiaEpisodes, YoutubePlayerGateway youtubePlayerGateway,
                ToggleAppSoundGateway toggleAppSound, NewsFeedFeatureChecker featureChecker,
                NewsFeedEventsLogger eventsLogger, NewsFeedNavigator navigator)
        {
            this.requestNewsFeed = requestNewsFeed;            
            this.requestTriviatopiaEpisodes = requestTriviatopiaEpisodes;
            this.youtubePlayerGateway = youtubePlayerGateway;
            this.toggleAppSound = toggleAppSound;
            this.featureChecker = featureChecker;
            this.eventsLogger = eventsLogger;
            this.navigator = navigator;
            this.view = view;
            // Closing the view reaches the navigator's OnExit through this handler.
            this.view.OnExit += OnExit;
        }

        public void Present()
        {
            IEnumerable<New> newsFeedCards = GetCards();
            ToggleTriviatopiaView();
            ShowCards(newsFeedCards);
        }

        private void ToggleTriviatopiaView()
        {
            view.ToggleTriviatopia(featureChecker.IsTriviatopiaEnabled());
        }

        private IEnumerable<New> GetCards()
        {
            return featureChecker.IsTriviatopiaEnabled()
                ? requestTriviatopiaEpisodes.Execute()
                : requestNewsFeed.Execute();
        }

        private void ShowCards(IEnumerable<New> newsFeedCards)
        {
            foreach (New card in newsFeedCards)
            {
                ShowCard(card);
            }
        }

        private void ShowCard(New card)
        {
            // Duplicates by Id are dropped; the card is recorded before the switch, so a type
            // matching no case still counts as shown but draws nothing.
            if (CardIsShowing(card)) return;
            visibleCards.Add(card);

            switch (card.Type)
            {
                case CardType.Banner:
                    // The last argument makes the card clickable only when it carries a video URI,
                    // the same test OnClickFeed uses before playing.
                    view.ShowBannerFeed(card.Id, card.ImageUrl, card.CreationDate, () => OnClickFeed(card),
                       card.IsVideo, !string.IsNullOrEmpty(card.VideoUri));
                    break;
                case CardType.Classic:
                    view.ShowClassicFeed(card.Id, card.Title, card.Message, card.ImageUrl, card.CreationDate,
                        () => OnClickFeed(card), card.IsVideo, !string.IsNullOrEmpty(card.VideoUri));
                    break;
                case CardType.CaptionedImage:
                    view.ShowCaptionedImageFeed(card.Id, card.Title, card.Message, card.ImageUrl, card.CreationDate,
                        () => OnClickFeed(card), card.IsVideo, !string.IsNullOrEmpty(card.VideoUri));
                    break;
            }
        }

        private bool CardIsShowing(New card)
        {

            IEnumerable <New> newsToShow = visibleCards.Where(aShownCard => aShownCard.Id == card.Id);
            return newsToShow.Any();

        }

        public void OnClickFeed(New card)
        {
            var videoUrl = card.VideoUri;
            // Stored before the video check, so selectedCard always tracks the last tapped card.
            selectedCard = card;

            if (string.IsNullOrEmpty(videoUrl)) return;
            eventsLogger.LogClickTriviatopiaCardEvent(card.Episode);
            toggleAppSound.Stop();
            // App sound stays stopped until the player calls OnVideoStopped, which starts it
            // again.
            youtubePlayerGateway.PlayVideo(videoUrl, OnVideoStopped);
        }

        public void OnVideoStopped(double stopTime, double videoDuration)
        {
            toggleAppSound.Start();
            // True when under ten seconds remain: stopping at 112.5 of 120 leaves 7.5, so true;
            // both times are then floored to whole seconds, 112 and 120, for the log.
            var hasAlmostFinished = videoDuration - stopTime < 10d;
            navigator.OnVideoStopped();
            eventsLogger.LogCloseTriviatopiaVideoEvent(selectedCard.Episode, hasAlmostFinished, Mathf.FloorToInt((float)stopTime),
                Mathf.FloorToInt((float)videoDuration));
        }

        public void OnExit()
        {
            navigator.OnExit();
        }     

    }
}
