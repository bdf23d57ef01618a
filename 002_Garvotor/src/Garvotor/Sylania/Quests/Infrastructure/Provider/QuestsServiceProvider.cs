/*
 * Supplies the quests gateway, repository and service through DependencyProvider.GetOrInstanciate,
 * keyed by their interface types. The factories read the values registered in
 * QuestsConfigurationProvider only when they run, so those values must be set before the first
 * call.
 */
using Garvotor.Sylania.Quests.Core;
using Garvotor.Sylania.Quests.Core.Actions;
using Garvotor.Sylania.Quests.Core.Domain.Service;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Quests.Infrastructure.Provider
{
    /// <summary>
    /// Creates the quests' gateway, repository and service once and shares them.
    /// </summary>
    public static class QuestsServiceProvider
    {
        public static QuestsGateway ProvideQuestsGateway()
        {
            return DependencyProvider.GetOrInstanciate<QuestsGateway>(() => new HttpQuestsGateway(
                QuestsConfigurationProvider.ProvideUrlResolver(), QuestsConfigurationProvider.ProvideHttpGateway()));
        }

        public static QuestsRepository ProvideQuestsRepository()
        {
            return DependencyProvider.GetOrInstanciate<QuestsRepository>(() => new InMemoryQuestsRepository());
        }

        public static QuestsService ProvideQuestsService()
        {
            // The service's two repositories receive the same registered storage, so both persist
            // into one local persistence.
            return DependencyProvider.GetOrInstanciate<QuestsService>(() => new QuestsService(
                new PersistentQuestsPositionsRepository(QuestsConfigurationProvider.ProvideStorage()),
                new NewQuestsRepository(QuestsConfigurationProvider.ProvideStorage())));
        }
    }
}
