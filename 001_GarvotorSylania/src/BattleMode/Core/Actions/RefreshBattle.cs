/*
 * Fetches the current battle from the gateway and mirrors it in the local battle repository before
 * passing it on. A present game is stored and an absent one clears the cache. The caching step
 * comes before PublishError in the chain, so gateway failures reach errorPublisher.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions
{
    public class RefreshBattle
    {
        private readonly BattleGateway battleGateway;
        private readonly BattleRepository battleRepository;
        private readonly IObserver<System.Exception> errorPublisher;

        protected RefreshBattle() { }

        public RefreshBattle(BattleGateway battleGateway, BattleRepository battleRepository,
            IObserver<System.Exception> errorPublisher)
        {
            this.battleGateway = battleGateway;
            this.battleRepository = battleRepository;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Maybe<BattleGame>> Execute()
        {
            return battleGateway.RetrieveGame()
                .Do(UpdateCacheRepository)
                .PublishError(errorPublisher);
        }

        private void UpdateCacheRepository(Maybe<BattleGame> remoteBattle)
        {
            // The cache keeps no battle that the gateway no longer returns. A Nothing result
            // deletes the stored game instead of leaving a stale one.
            remoteBattle.Do(battleRepository.Put)
                .DoWhenAbsent(battleRepository.Clear);
        }
    }
}
