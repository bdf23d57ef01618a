/*
 * Lets the news feed play a YouTube video by passing each request's URL and callback unchanged to
 * the injected player navigator.
 */
using System;
using Garvotor.Sylania.NewsFeed;
using Garvotor.Sylania.YoutubePlayer;
using UnityEngine;

namespace Garvotor.Sylania.Integration.NewsFeed
{
    public class NewsFeedYoutubePlayerGateway : YoutubePlayerGateway
    {
        private readonly YoutubePlayerNavigator youtubePlayerNavigator;
        
        public NewsFeedYoutubePlayerGateway(YoutubePlayerNavigator youtubePlayerNavigator)
        {
            this.youtubePlayerNavigator = youtubePlayerNavigator;
        }

        /// <summary>
        /// The callback's two double arguments are supplied by the navigator; this method adds no
        /// handling of its own.
        /// </summary>
        public void PlayVideo(string url, Action<double, double> callback)
        {
            youtubePlayerNavigator.OnPlayYoutubeVideo(url, callback);
        }
    }
}
