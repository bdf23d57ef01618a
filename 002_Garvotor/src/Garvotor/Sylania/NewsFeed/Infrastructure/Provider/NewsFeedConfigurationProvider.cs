/*
 * Registers and looks up the news feed's shared services in DependencyProvider. Each Set method
 * stores one object passed in by NewsFeedModule.Init, and the matching Provide method fetches it
 * with DependencyProvider.Get for that type. Provide calls therefore depend on Init having run
 * first. The action, repository and presenter providers get their collaborators through these
 * methods.
 */
using Garvotor.Sylania.NewsFeed.Core.Actions;
using Garvotor.Sylania.NewsFeed.Presentation;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Translation;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedConfigurationProvider
    {
        internal static void SetTranslator(Translator translator)
        {
            DependencyProvider.Set(translator);
        }

        internal static Translator ProvideTranslator()
        {
            return DependencyProvider.Get<Translator>();
        }

        internal static void SetNewsFeedNavigator(NewsFeedNavigator newsFeedNavigator)
        {
            DependencyProvider.Set(newsFeedNavigator);
        }

        /// <summary>
        /// Both presenters receive the navigator returned here.
        /// </summary>
        internal static NewsFeedNavigator ProvideNavigator()
        {
            return DependencyProvider.Get<NewsFeedNavigator>();
        }

        internal static void SetNewsFeedRepositoryFactory(NewsFeedRepositoryFactory newsFeedRepositoryFactory)
        {
            DependencyProvider.Set(newsFeedRepositoryFactory);
        }        

        /// <summary>
        /// Read by NewsFeedRepositoryProvider when it builds the feed repository.
        /// </summary>
        internal static NewsFeedRepositoryFactory ProvideNewsFeedRepositoryFactory()
        {
            return DependencyProvider.Get<NewsFeedRepositoryFactory>();
        }

        internal static void SetNewsFeedYoutubeVideoGateway(YoutubePlayerGateway deepLinkServiceService)
        {
            DependencyProvider.Set(deepLinkServiceService);
        }

        internal static YoutubePlayerGateway ProvideNewsFeedYoutubeVideoGateway()
        {
            return DependencyProvider.Get<YoutubePlayerGateway>();
        }

        internal static void SetDataStorage(LocalPersistence dataStorage)
        {
            DependencyProvider.Set(dataStorage);
        }

        /// <summary>
        /// Supplies the storage that all four request actions share, so the seen counts written by
        /// the list actions are read back by the count actions.
        /// </summary>
        internal static LocalPersistence ProvideLocalPersistence()
        {
            return DependencyProvider.Get<LocalPersistence>();
        }

        internal static void SetFeatureChecker(NewsFeedFeatureChecker featureChecker)
        {
            DependencyProvider.Set(featureChecker);
        }

        /// <summary>
        /// Both presenters use this checker to choose between news and Triviatopia mode.
        /// </summary>
        internal static NewsFeedFeatureChecker ProvideFeatureChecker()
        {
            return DependencyProvider.Get<NewsFeedFeatureChecker>();
        }

        internal static void SetNewsFeedLogger(NewsFeedEventsLogger newsFeedEventsLogger)
        {
            DependencyProvider.Set(newsFeedEventsLogger);
        }

        /// <summary>
        /// Both presenters log through this one logger, which Init builds around the EventLogger it
        /// is given.
        /// </summary>
        internal static NewsFeedEventsLogger ProvideNewsFeedLogger()
        {
            return DependencyProvider.Get<NewsFeedEventsLogger>();
        }

        internal static void SetToggleAppSoundGateway(ToggleAppSoundGateway toggleAppSound)
        {
            DependencyProvider.Set(toggleAppSound);
        }

        internal static ToggleAppSoundGateway ProvideToggleAppSoundGateway()
        {
            return DependencyProvider.Get<ToggleAppSoundGateway>();
        }
    }
}
