/*
 * Opens the YouTube player screen by navigating to YoutubePlayerPresenter and asking it to play a
 * URL. It passes along the callback that receives two doubles when the video stops.
 */
using System;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.YoutubePlayer
{
    public class YoutubePlayerNavigator
    {
        private readonly Navigator navigator;

        /// <summary>
        /// Lets a subclass be built without a Navigator; the base OnPlayYoutubeVideo would then
        /// have no navigator to call.
        /// </summary>
        protected YoutubePlayerNavigator() { }

        public YoutubePlayerNavigator(Navigator navigator)
        {
            this.navigator = navigator;
        }
        
        public virtual void OnPlayYoutubeVideo(string url, Action<double, double> onStopVideo)
        {
            // The navigation observable is subscribed with no handlers, so its values are not used
            // here.
            navigator.Navigate<YoutubePlayerPresenter>(presenter => presenter.Present(url, onStopVideo))
                .Subscribe();
        }
    }
}
