/*
 * Builds a new presenter on each call, from the shared quests actions and service and the values
 * registered in QuestsConfigurationProvider. Callers pass their own view; UnityQuestsWidget calls
 * this from its Awake.
 */
using Garvotor.Sylania.Quests.Presentation;

namespace Garvotor.Sylania.Quests.Infrastructure.Provider
{
    /// <summary>
    /// Builds the quests' presenters from the services QuestsModule registered.
    /// </summary>
    public static class QuestsPresenterProvider
    {
        public static QuestsPresenter ProvideQuestsPresenter(QuestsView view)
        {
            // RetrieveQuests is built fresh here, but its gateway, repository and service are the
            // shared ones.
            return new QuestsPresenter(view, ProvideQuestsNavigator(),
                new QuestPresenterFactory(QuestsConfigurationProvider.ProvideTranslator()),
                QuestsActionProvider.ProvideRetrieveQuests());
        }

        /// <summary>
        /// Takes no view; it works only with the quests service, the navigator and the event
        /// logger.
        /// </summary>
        public static NewQuestPopupPresenter ProvideNewQuestPopupPresenter()
        {
            return new NewQuestPopupPresenter(QuestsServiceProvider.ProvideQuestsService(), ProvideQuestsNavigator(),
                QuestsConfigurationProvider.ProvideEventLogger());
        }

        public static QuestsWidgetPresenter ProvideQuestsWidgetPresenter(QuestsWidget widget)
        {
            return new QuestsWidgetPresenter(widget, QuestsActionProvider.ProvideRetrieveQuests(),
                QuestsConfigurationProvider.ProvideQuestsFeatureCheckerGateway(), ProvideQuestsNavigator(),
                QuestsConfigurationProvider.ProvideEventLogger(), QuestsServiceProvider.ProvideQuestsService());
        }

        /// <summary>
        /// Builds a new QuestsNavigator for each presenter, over the one registered navigator and
        /// navigator gateway.
        /// </summary>
        private static QuestsNavigator ProvideQuestsNavigator()
        {
            return new QuestsNavigator(QuestsConfigurationProvider.ProvideNavigator(),
                QuestsConfigurationProvider.ProvideNavigatorGateway());
        }
    }
}
