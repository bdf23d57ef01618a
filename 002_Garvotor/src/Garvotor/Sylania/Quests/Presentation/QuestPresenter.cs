/*
 * Drives one quest row. Present gets the quest's description from the visitor, shows it in the
 * view and reacts to each user action the view emits. GO navigates to the quest's target. COLLECT
 * runs the collect action and forwards its resulting Maybe<CurrentQuests> to the callback given at
 * construction.
 */
using System;
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Infrastructure.Provider;
using Garvotor.Sylania.Quests.Shared;
using Garvotor.Sylania.Quests.UnityDelivery;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestPresenter
    {
        private readonly QuestView view;
        private readonly QuestDescriptionVisitor visitor;
        private readonly QuestGoToTargetNavigatorGateway navigator;
        private readonly CollectQuest collectQuest;
        private readonly Action<Maybe<CurrentQuests>> onQuestsUpdated;

        protected QuestPresenter()
        {
            // MOQ
        }

        public QuestPresenter(QuestView view, QuestDescriptionVisitor visitor, QuestGoToTargetNavigatorGateway navigator, CollectQuest collectQuest, Action<Maybe<CurrentQuests>> onQuestsUpdated)
        {
            this.view = view;
            this.visitor = visitor;
            this.navigator = navigator;
            this.collectQuest = collectQuest;
            this.onQuestsUpdated = onQuestsUpdated;
        }

        public virtual void Present(Quest quest)
        {
            var description = GetDescription(quest);
            view.Show(quest, description).Subscribe(userAction => { ReactToUserAction(quest, userAction); });
        }

        private void ReactToUserAction(Quest quest, QuestAction userAction)
        {
            // Actions other than GO and COLLECT are ignored.
            if (userAction == QuestAction.GO)
                GoToTarget(quest.Target);
            else if (userAction == QuestAction.COLLECT)
                Collect(quest);
        }

        private void Collect(Quest quest)
        {
            collectQuest.Execute(quest).Subscribe(onQuestsUpdated);
        }

        private void GoToTarget(QuestTarget target)
        {
            navigator.Navigate(target);
        }

        private string GetDescription(Quest quest)
        {
            // Accept must run before GetDescription, since the visitor returns whatever its last
            // visit stored.
            quest.Accept(visitor);
            return visitor.GetDescription();
        }
    }
}
