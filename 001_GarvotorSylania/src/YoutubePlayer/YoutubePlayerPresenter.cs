/*
 * Presenter behind the YouTube player screen. Present hands the URL and stop callback to the
 * player view, Hide delegates to that view, and GetViewType reports YoutubePlayerScreen as the
 * screen a navigator shows for it.
 */
using System;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.YoutubePlayer;

namespace Garvotor.Sylania.YoutubePlayer
{
    public class YoutubePlayerPresenter : Hideable
    {
        private Garvotor.YoutubePlayer.YoutubePlayer youtubePlayer;

        public YoutubePlayerPresenter(Garvotor.YoutubePlayer.YoutubePlayer view)
        {
            youtubePlayer = view;
        }

        public void Hide()
        {
            youtubePlayer.Hide();
        }

        public Type GetViewType()
        {
            return typeof(YoutubePlayerScreen);
        }

        public void Present(string url, Action<double,double> stopCallback)
        {
            youtubePlayer.Play(url, stopCallback);
        }
    }
}
