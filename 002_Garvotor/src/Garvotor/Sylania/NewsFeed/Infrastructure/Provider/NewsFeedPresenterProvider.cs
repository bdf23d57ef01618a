/*
 * Assembles the two news feed presenters from their view or widget and from collaborators fetched
 * from the action and configuration providers. Each call constructs a new presenter, while the
 * actions, navigator, checker and logger come through DependencyProvider, so NewsFeedModule.Init
 * must have run first.
 */
using Garvotor.Sylania.NewsFeed.Presentation;
using Garvotor.Sylania.NewsFeed.UnityDelivery;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedPresenterProvider
    {
        /// <summary>
        /// The screen presenter gets the list actions, which save the seen counts when they
        /// execute.
        /// </summary>
        internal static NewsFeedPresenter ProvideNewsFeedScreenPresenter(UnityNewsFeedView newsFeedScreen)
        {
            return new NewsFeedPresenter(newsFeedScreen, 
                NewsFeedActionsProvider.ProvideRequestNewsFeed(), 
                NewsFeedActionsProvider.ProvideRequestTriviatopiaEpisodes(), 
                NewsFeedConfigurationProvider.ProvideNewsFeedYoutubeVideoGateway(), 
                NewsFeedConfigurationProvider.ProvideToggleAppSoundGateway(), 
                NewsFeedConfigurationProvider.ProvideFeatureChecker(),
                NewsFeedConfigurationProvider.ProvideNewsFeedLogger(), 
                NewsFeedConfigurationProvider.ProvideNavigator());
        }

        /// <summary>
        /// The button presenter gets the count actions that read those saved counts, so the two
        /// presenters share state through storage.
        /// </summary>
        public static NewsFeedButtonPresenter ProvideNewsFeedButtonPresenter(NewsFeedButtonWidget unityNewsFeedButtonWidget)
        {
            return new NewsFeedButtonPresenter(
                unityNewsFeedButtonWidget, 
                NewsFeedActionsProvider.ProvideRequestNewNewsFeedCount(),
                NewsFeedActionsProvider.ProvideRequestNewTriviatopiaEpisodesCount(),
                NewsFeedActionsProvider.ProvideRefreshNewsFeed(),
                NewsFeedConfigurationProvider.ProvideNavigator(),
                NewsFeedConfigurationProvider.ProvideFeatureChecker(),
                NewsFeedConfigurationProvider.ProvideNewsFeedLogger());
        }
    }
}
