/*
 * Fills the quests screen. On Present it fetches the current quests, clears previously built rows,
 * and shows or hides the countdown. It then builds one QuestPresenter per quest around a row the
 * screen creates. Each child presenter receives UpdateQuests as its callback, so a new quest
 * result passed back by a child rebuilds the whole screen. Hide disposes the timer subscriptions
 * collected here.
 */
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Utilities.Rx;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestsPresenter
    {
        private readonly QuestsNavigator navigator;
        private readonly QuestPresenterFactory questPresenterFactory;
        private readonly RetrieveQuests retrieveQuests;
        private readonly QuestsView view;
        private readonly Disposer subscriptions = new Disposer();

        private List<QuestPresenter> questPresenters = new List<QuestPresenter>();

        public QuestsPresenter(QuestsView view, QuestsNavigator navigator, QuestPresenterFactory questPresenterFactory,
            RetrieveQuests retrieveQuests)
        {
            this.view = view;
            this.navigator = navigator;
            this.questPresenterFactory = questPresenterFactory;
            this.retrieveQuests = retrieveQuests;
            // Subscribing in the constructor routes the view's back button to the navigator, which
            // exits the module through its gateway.
            view.OnBackButtonClick += OnBackButtonClick;
        }

        public void OnBackButtonClick()
        {
            navigator.OnBackButtonClick();
        }

        public void Present()
        {
            retrieveQuests.Execute().Subscribe(UpdateQuests);
        }

        private void UpdateQuests(Maybe<CurrentQuests> maybeQuests)
        {
            // Clearing first means a Nothing result leaves an empty screen, and repeated calls do
            // not stack duplicate rows.
            ClearQuests();
            maybeQuests.Do(currentQuests =>
            {
                currentQuests.RemainingSeconds.Do(remainingSeconds =>
                {
                    // The timer subscription is kept in subscriptions so that Hide stops the
                    // countdown.
                    view.SetTimer(remainingSeconds).AddTo(subscriptions);
                })
                .DoWhenAbsent(view.HideTimer);
                CreateQuests(currentQuests.quests);
            });
        }

        private void ClearQuests()
        {
            questPresenters.Clear();
            view.Clear();
        }

        private void CreateQuests(List<Quest> quests)
        {
            // For each quest, a hidden row is created, a presenter is built around it and stored,
            // and then the presenter is given the quest.
            quests.ForEach(quest =>
            {
                var presenter
                    = questPresenterFactory.Create(view.CreateQuestView(quest), UpdateQuests);
                questPresenters.Add(presenter);
                presenter.Present(quest);
            });
        }

        public void Hide()
        {
            subscriptions.Dispose();
        }
    }
}
