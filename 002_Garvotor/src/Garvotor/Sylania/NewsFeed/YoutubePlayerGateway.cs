/*
 * Plays a video by URL, reporting back through a callback that takes two doubles.
 */
using System;

namespace Garvotor.Sylania.NewsFeed
{
    public interface YoutubePlayerGateway
    {
        void PlayVideo(string url, Action<double, double> callback);
    }
}
