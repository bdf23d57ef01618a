/*
 * Sends the news feed's analytics events. Each method packs its arguments into a Properties
 * collection under fixed keys and passes it, with a fixed event name, to the wrapped EventLogger.
 * NewsFeedModule.Init wraps its EventLogger in one instance and registers it for the presenters.
 */
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.NewsFeed.Core.Actions
{
    public class NewsFeedEventsLogger
    {
        private readonly EventLogger eventLogger;

        /// <summary>
        /// Leaves eventLogger unset, so an instance built this way works only through a subclass
        /// that overrides the log methods.
        /// </summary>
        protected NewsFeedEventsLogger() { }

        internal NewsFeedEventsLogger(EventLogger eventLogger)
        {
            this.eventLogger = eventLogger;
        }

        internal virtual void LogOpenNewsFeedEvent(string mode)
        {
            var properties = new Properties { { "mode", mode } };
            eventLogger.LogEvent("nav_view_news_feed", properties);
        }

        internal virtual void LogClickTriviatopiaCardEvent(string episode)
        {
            var properties = new Properties { { "episode", episode } };
            eventLogger.LogEvent("nav_open_triviatopia_video", properties);
        }

        internal virtual void LogCloseTriviatopiaVideoEvent(string episode, bool videoFinished, int stopSecond, int videoDuration)
        {
            var properties = new Properties { { "episode", episode }, { "videoFinished", videoFinished }, { "stopSecond", stopSecond }, { "videoDuration", videoDuration } };
            eventLogger.LogEvent("nav_close_triviatopia_video", properties);
        }
    }
}
