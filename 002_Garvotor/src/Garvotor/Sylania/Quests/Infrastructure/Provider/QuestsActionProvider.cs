/*
 * Each call builds a new action. The gateway, repository and service inside come from
 * QuestsServiceProvider, so all actions share them.
 */
using Garvotor.Sylania.Quests.Core.Actions;

namespace Garvotor.Sylania.Quests.Infrastructure.Provider
{
    /// <summary>
    /// Builds the quests' actions over the shared services.
    /// </summary>
    public static class QuestsActionProvider
    {
        public static RetrieveQuests ProvideRetrieveQuests()
        {
            return new RetrieveQuests(QuestsServiceProvider.ProvideQuestsGateway(),
                QuestsServiceProvider.ProvideQuestsRepository(), QuestsServiceProvider.ProvideQuestsService());
        }

        /// <summary>
        /// Also needs an event logger registered beforehand through SetEventLogger in
        /// QuestsConfigurationProvider.
        /// </summary>
        public static CollectQuest ProvideCollectQuest()
        {
            return new CollectQuest(QuestsServiceProvider.ProvideQuestsGateway(),
                QuestsServiceProvider.ProvideQuestsService(), QuestsConfigurationProvider.ProvideEventLogger());
        }
    }
}
