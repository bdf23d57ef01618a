/*
 * Drives the home-screen quests button. Each widget update fetches the current quests and marks
 * them as new through the service when they are flagged. The result is remembered for click
 * metrics, and a widget state is chosen from it. That state is LockedFeature when the feature
 * check fails, Locked when there are no current quests, Collect when any quest is completed, and
 * otherwise Available with the remaining time. Every fetch and Show subscription goes into one
 * Disposer, which is disposed when the widget is disabled.
 */
using System.Linq;
using Garvotor.Sylania.Quests.Core;
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Garvotor.Sylania.Quests.Infrastructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;
using Utils;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestsWidgetPresenter
    {
        private readonly QuestsWidget view;
        private readonly RetrieveQuests retrieveQuests;
        private readonly QuestsFeatureCheckerGateway featureChecker;
        private readonly QuestsNavigator navigator;
        private readonly QuestsMetricsLogger metrics;
        private readonly QuestsService questsService;
        private readonly NewQuestsRepository newQuestsRepository;
        private readonly Disposer subscriptions = new Disposer();

        /// <summary>
        /// Holds the last result passed to Present, and OnViewClick reads it to log metrics.
        /// </summary>
        private Maybe<CurrentQuests> currentQuests;

        protected QuestsWidgetPresenter()
        {
            // For Mocking purposes
        }

        public QuestsWidgetPresenter(QuestsWidget widget, RetrieveQuests retrieveQuests,
            QuestsFeatureCheckerGateway featureChecker, QuestsNavigator navigator, QuestsMetricsLogger metrics, QuestsService questsService)
        {
            this.view = widget;
            this.retrieveQuests = retrieveQuests;
            this.featureChecker = featureChecker;
            this.navigator = navigator;
            this.metrics = metrics;
            this.questsService = questsService;
             
            view.OnViewUpdate += OnViewUpdate;
            view.OnViewDisabled += OnViewDisabled;
            view.OnClick += OnViewClick;
        }

        public void OnViewUpdate()
        {
            // Do runs VerifyIfNewQuests as a side effect before Present receives the same value.
            // The subscription is kept so that disabling the widget cancels a pending fetch.
            retrieveQuests.Execute().Do(VerifyIfNewQuests).Subscribe(Present).AddTo(subscriptions);
        }

        private void VerifyIfNewQuests(Maybe<CurrentQuests> quests)
        {
            // Only a present value whose isNew flag is set reaches MarkCurrentAsNew, while Nothing
            // or isNew false does nothing.
            quests.Where(current => current.isNew).Do((CurrentQuests _) =>
            {
                questsService.MarkCurrentAsNew();
            });
        
        }

        private void OnViewDisabled()
        {
            subscriptions.Dispose();
        }

        public void OnViewClick()
        {
            // Metrics are logged only when a result holding quests has been presented, but the
            // navigation to the quests screen happens in every case.
            currentQuests.Do(quests =>
            {
                metrics.ShowQuests(QuestsReferral.Home, quests.AnyCompleted());
            });
            navigator.OnQuestsButtonClick();
        }

        private void Present(Maybe<CurrentQuests> maybeCurrentQuests)
        {
            currentQuests = maybeCurrentQuests;
            // The feature check comes first, so LockedFeature wins even when current quests exist.
            if (!featureChecker.ShouldShowQuests())
            {
                view.Show(State.LockedFeature, Maybe<long>.Nothing).Subscribe().AddTo(subscriptions);
            }
            else
            {
                maybeCurrentQuests.Do(PresentQuests).DoWhenAbsent(PresentQuestsLocked);
            }
        }

        private void PresentQuestsLocked()
        {
            view.Show(State.Locked, Maybe<long>.Nothing).Subscribe().AddTo(subscriptions);
        }

        private void PresentQuests(CurrentQuests currentQuests)
        {
            // For example, three quests with one completed show Collect with no timer. If none are
            // completed, Available is shown with RemainingSeconds, which may itself be Nothing.
            if (IsAnyQuestCompleted(currentQuests))
            {
                ShowAsCollect(currentQuests);
            }
            else
            {
                ShowAsAvailable(currentQuests);
            }
        }

        private void ShowAsAvailable(CurrentQuests currentQuests)
        {
            view.Show(GetWidgetState(currentQuests), currentQuests.RemainingSeconds).Subscribe().AddTo(subscriptions);
        }

        private void ShowAsCollect(CurrentQuests currentQuests)
        {
            view.Show(GetWidgetState(currentQuests), Maybe<long>.Nothing).Subscribe().AddTo(subscriptions);
        }

        private static State GetWidgetState(CurrentQuests currentQuests)
        {
            // Called from ShowAsAvailable this yields Available, and from ShowAsCollect it yields
            // Collect, because PresentQuests has already branched on the same test.
            return IsAnyQuestCompleted(currentQuests) ? State.Collect : State.Available;
        }

        private static bool IsAnyQuestCompleted(CurrentQuests currentQuests)
        {
            // An empty quest list counts as having no completed quest, so it is shown as
            // Available.
            return currentQuests.quests.Any(quest => quest.IsCompleted());
        }
    }
}
