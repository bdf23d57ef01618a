/*
 * Assembles a QuestPresenter for a given view. Each presenter gets its own QuestDescriptionVisitor
 * over the shared translator, so description state set during one presenter's visit is never read
 * by another. The navigator gateway and the collect action come from static providers.
 */
using System;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.Infrastructure.Provider;
using Garvotor.Translation;
using Functional.Maybe;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestPresenterFactory
    {
        private readonly Translator translator;

        protected QuestPresenterFactory()
        {
            // MOQ
        }

        public QuestPresenterFactory(Translator translator)
        {
            this.translator = translator;
        }

        public virtual QuestPresenter Create(QuestView createQuestView, Action<Maybe<CurrentQuests>> onQuestUpdated)
        {
            return new QuestPresenter(createQuestView,
                new QuestDescriptionVisitor(translator),
                QuestsConfigurationProvider.ProvideGoToTargetNavigatorGateway(),
                QuestsActionProvider.ProvideCollectQuest(),
                onQuestUpdated
            );
        }
    }
}
