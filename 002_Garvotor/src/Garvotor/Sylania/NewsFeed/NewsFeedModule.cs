/*
 * Wires the news feed module into the app. Init wraps the given EventLogger, the Navigator with
 * its gateway, and the feed source in news feed types, and registers the screen prefab with the
 * navigator. It stores every service in NewsFeedConfigurationProvider. All later provider lookups
 * for actions and presenters read what Init stores, so it must run before any of them.
 */
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.NewsFeed.Core.Actions.Gateway;
using Garvotor.Sylania.NewsFeed.Infrastructure;
using Garvotor.Sylania.NewsFeed.Infrastructure.Provider;
using Garvotor.Sylania.NewsFeed.Presentation;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;

namespace Garvotor.Sylania.NewsFeed
{
    public class NewsFeedModule
    {
        public static void Init(EventLogger eventLogger, Translator translator, Navigator navigator, NewsFeedNavigatorGateway gateway, 
            Infrastructure.NewsFeed brazeNewsFeedListener, LocalPersistence dataStorage, NewsFeedFeatureChecker featureChecker, YoutubePlayerGateway youtubePlayerGateway, ToggleAppSoundGateway toggleAppSound)
        {
            NewsFeedConfigurationProvider.SetNewsFeedLogger(new NewsFeedEventsLogger(eventLogger));
            NewsFeedConfigurationProvider.SetTranslator(translator);
            navigator.RegisterPrefabs(NewsFeedPrefabsProvider.ProvideNewsFeedPrefabsMapping());
            // NewsFeedNavigator combines the shared navigator with the news feed gateway; both
            // presenters receive this combined object.
            NewsFeedConfigurationProvider.SetNewsFeedNavigator(new NewsFeedNavigator(navigator, gateway));
            // The feed passed here becomes the repository that the request actions use, through
            // NewsFeedRepositoryProvider.
            NewsFeedConfigurationProvider.SetNewsFeedRepositoryFactory(new NewsFeedRepositoryFactory(brazeNewsFeedListener));
            NewsFeedConfigurationProvider.SetNewsFeedYoutubeVideoGateway(youtubePlayerGateway);
            NewsFeedConfigurationProvider.SetDataStorage(dataStorage);
            NewsFeedConfigurationProvider.SetFeatureChecker(featureChecker);
            NewsFeedConfigurationProvider.SetToggleAppSoundGateway(toggleAppSound);
        }
    }
}
