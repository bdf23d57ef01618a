/*
 * Sets up the quests feature. The constructor stores every collaborator in the static
 * QuestsConfigurationProvider, wraps the event logger in a QuestsMetricsLogger, and registers the
 * quests prefabs with the navigator. The later provider calls in this class read those stored
 * values back. Show turns the quest button widget on or off from the feature check. Update returns
 * the new-quests popup presenter's observable when quests are enabled and the tutorial has ended,
 * and a single Unit otherwise.
 */
using Garvotor.Sylania.Quests.Infrastructure;
using Garvotor.Sylania.Quests.Infrastructure.Provider;
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Translation;
using System;
using UniRx;

namespace Garvotor.Sylania.Quests
{
    public class QuestsModule
    {
        private readonly QuestsWidget questButtonWidget;
        /// <summary>
        /// The delegate is invoked on each Update rather than once, so the tutorial state is read
        /// fresh every time.
        /// </summary>
        private readonly Func<bool> tutorialEnded;

        protected QuestsModule()
        {
            // For Mocking purposes
        }

        public QuestsModule(QuestsWidget questButtonWidget, QuestsFeatureCheckerGateway questsFeatureChecker,
            UrlResolver urlResolver, HttpGateway questsGateway, Navigator navigator,
            QuestsNavigatorGateway navigatorGateway, Translator translator,
            QuestGoToTargetNavigatorGateway goToTargetNavigator, EventLogger eventLogger,
            LocalPersistence storage, Func<bool> tutorialEnded)
        {
            this.questButtonWidget = questButtonWidget;
            this.tutorialEnded = tutorialEnded;

            // The metrics logger is built once here and shared through the provider, so everything
            // that reads it logs through the same wrapper.
            var questsMetricsLogger = new QuestsMetricsLogger(eventLogger);

            QuestsConfigurationProvider.SetEventLogger(questsMetricsLogger);
            QuestsConfigurationProvider.SetHttpGateway(questsGateway);
            QuestsConfigurationProvider.SetUrlResolver(urlResolver);
            QuestsConfigurationProvider.SetQuestsFeatureCheckerGateway(questsFeatureChecker);
            QuestsConfigurationProvider.SetNavigator(navigator);
            QuestsConfigurationProvider.SetNavigatorGateway(navigatorGateway);
            QuestsConfigurationProvider.SetTranslator(translator);
            QuestsConfigurationProvider.SetGoToTargetNavigatorGateway(goToTargetNavigator);
            QuestsConfigurationProvider.SetStorage(storage);

            navigator.RegisterPrefabs(QuestsPrefabsProvider.ProvideQuestsPrefabsMapping());
        }

        public virtual void Show()
        {
            // The checker is read back from the provider set in the constructor rather than from a
            // field, so it reflects whatever was stored there.
            var shouldShowQuests = QuestsConfigurationProvider.ProvideQuestsFeatureCheckerGateway().ShouldShowQuests();
            questButtonWidget.SetActive(shouldShowQuests);
        }

        public virtual IObservable<Unit> Update()
        {
            // Observable.ReturnUnit emits one Unit and completes, so callers can chain on Update
            // whether or not a popup is shown.
            return ShouldShowNewQuestsPopup()
                ? QuestsPresenterProvider.ProvideNewQuestPopupPresenter().Present()
                : Observable.ReturnUnit();
        }

        private bool ShouldShowNewQuestsPopup()
        {
            var questsAreEnabled = QuestsConfigurationProvider.ProvideQuestsFeatureCheckerGateway().ShouldShowQuests();
            // The && skips invoking tutorialEnded when quests are disabled.
            return questsAreEnabled && tutorialEnded.Invoke();
        }
    }
}
