/*
 * Fetches the battle for a match mode from the server and makes the local cache mirror it. It
 * stores the game when one comes back and clears that mode's entry when none does. A returned game
 * that carries a new Elo rating also updates the rating through the Elo gateway.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions
{
    public class RefreshBattleFromServer : RefreshBattle
    {
        private readonly BattleGateway battleGateway;
        private readonly BattleRepository battleRepository;
        private readonly BattleEloRatingGateway battleEloRatingGateway;
        private readonly IObserver<Exception> errorPublisher;

        protected RefreshBattleFromServer()
        {
            // for mocking
        }

        public RefreshBattleFromServer(BattleGateway battleGateway, BattleRepository battleRepository, 
            BattleEloRatingGateway battleEloRatingGateway, IObserver<Exception> errorPublisher)
        {
            this.battleGateway = battleGateway;
            this.battleRepository = battleRepository;
            this.battleEloRatingGateway = battleEloRatingGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Maybe<BattleGame>> Execute(BattleMatchMode battleMatchMode)
        {
            // For each emitted value the cache is updated first and the rating second. Errors are
            // passed through PublishError with errorPublisher.
            return battleGateway.RetrieveGame(battleMatchMode)
                .Do(remoteBattle => UpdateCacheRepository(remoteBattle, battleMatchMode))
                .Do(UpdateLocalEloRating)
                .PublishError(errorPublisher);
        }

        /// <summary>
        /// Does nothing unless both the battle and its NewEloRating are present.
        /// </summary>
        private void UpdateLocalEloRating(Maybe<BattleGame> updatedBattle)
        {
            updatedBattle.Do((BattleGame battle) => 
                battle.NewEloRating.Do((newEloRating) =>
                    battleEloRatingGateway.UpdateElo(newEloRating)
                ));
        }

        /// <summary>
        /// An empty server result clears the cached battle, so no stale battle stays cached for
        /// this mode.
        /// </summary>
        private void UpdateCacheRepository(Maybe<BattleGame> remoteBattle, BattleMatchMode battleMatchMode)
        {
            remoteBattle
                .Do(battleRepository.Put)
                .DoWhenAbsent(() => battleRepository.Clear(battleMatchMode));
        }
    }
}
