/*
 * Pairs a setter with a getter for each service the quests code depends on. Each Set stores its
 * value in DependencyProvider, and the matching Provide reads it back by the same type. The
 * setters need to run before anything is asked for, because QuestsServiceProvider,
 * QuestsActionProvider and QuestsPresenterProvider call these getters when they build their
 * objects.
 */
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;

namespace Garvotor.Sylania.Quests.Infrastructure.Provider
{
    /// <summary>
    /// The services QuestsModule registers, kept in DependencyProvider under the type each is set as.
    /// </summary>
    public static class QuestsConfigurationProvider
    {
        /// <summary>
        /// Read back through ProvideEventLogger by CollectQuest, the new-quest popup presenter and
        /// the widget presenter.
        /// </summary>
        public static void SetEventLogger(QuestsMetricsLogger logger)
        {
            DependencyProvider.Set(logger);
        }

        /// <summary>
        /// Read together with the URL resolver when QuestsServiceProvider builds the HTTP quests
        /// gateway.
        /// </summary>
        public static void SetHttpGateway(HttpGateway httpGateway)
        {
            DependencyProvider.Set(httpGateway);
        }

        public static void SetUrlResolver(UrlResolver urlResolver)
        {
            DependencyProvider.Set(urlResolver);
        }

        /// <summary>
        /// Read by the quests widget presenter.
        /// </summary>
        public static void SetQuestsFeatureCheckerGateway(QuestsFeatureCheckerGateway featureChecker)
        {
            DependencyProvider.Set(featureChecker);
        }

        /// <summary>
        /// Combined with the navigator gateway into a QuestsNavigator for each presenter that
        /// QuestsPresenterProvider builds.
        /// </summary>
        public static void SetNavigator(Navigator navigator)
        {
            DependencyProvider.Set(navigator);
        }

        public static void SetNavigatorGateway(QuestsNavigatorGateway navigatorGateway)
        {
            DependencyProvider.Set(navigatorGateway);
        }

        /// <summary>
        /// Passed to the QuestPresenterFactory of the quests screen presenter.
        /// </summary>
        public static void SetTranslator(Translator translator)
        {
            DependencyProvider.Set(translator);
        }

        public static void SetGoToTargetNavigatorGateway(QuestGoToTargetNavigatorGateway goToTargetNavigator)
        {
            DependencyProvider.Set(goToTargetNavigator);
        }

        /// <summary>
        /// The same storage backs both the quest positions repository and the new quests repository
        /// inside QuestsService.
        /// </summary>
        public static void SetStorage(LocalPersistence storage)
        {
            DependencyProvider.Set(storage);
        }

        public static QuestsMetricsLogger ProvideEventLogger()
        {
            return DependencyProvider.Get<QuestsMetricsLogger>();
        }

        public static HttpGateway ProvideHttpGateway()
        {
            return DependencyProvider.Get<HttpGateway>();
        }

        public static UrlResolver ProvideUrlResolver()
        {
            return DependencyProvider.Get<UrlResolver>();
        }

        public static QuestsFeatureCheckerGateway ProvideQuestsFeatureCheckerGateway()
        {
            return DependencyProvider.Get<QuestsFeatureCheckerGateway>();
        }

        public static Navigator ProvideNavigator()
        {
            return DependencyProvider.Get<Navigator>();
        }

        public static QuestsNavigatorGateway ProvideNavigatorGateway()
        {
            return DependencyProvider.Get<QuestsNavigatorGateway>();
        }

        public static Translator ProvideTranslator()
        {
            return DependencyProvider.Get<Translator>();
        }

        public static QuestGoToTargetNavigatorGateway ProvideGoToTargetNavigatorGateway()
        {
            return DependencyProvider.Get<QuestGoToTargetNavigatorGateway>();
        }

        public static LocalPersistence ProvideStorage()
        {
            return DependencyProvider.Get<LocalPersistence>();
        }
    }
}
