/*
 * Resigns a game through the gateway and, for each game summary the gateway emits, runs local
 * cleanup and bookkeeping before reducing the result to Unit. The constructor keeps delegates to
 * the repository's Clear and to ResetAnotherChance.Execute rather than the objects themselves.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using System;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class ResignGame
    {
        private readonly ClassicModeGateway classicModeGateway;
        private readonly Metrics metrics;
        private readonly IObserver<Exception> errorPublisher;
        private readonly Action clearPendingGame;
        private readonly Action resetAnotherChance;
        private readonly SubstractCurrency substractCurrency;

        protected ResignGame()
        {
        }

        public ResignGame(ClassicModeGateway classicModeGateway,
            PendingGameRepository pendingGameRepository, Metrics metrics,
            SubstractCurrency substractCurrency,
            ResetAnotherChance resetAnotherChance,
            IObserver<Exception> errorPublisher)
        {
            this.classicModeGateway = classicModeGateway;
            this.metrics = metrics;
            this.substractCurrency = substractCurrency;
            this.errorPublisher = errorPublisher;
            clearPendingGame = pendingGameRepository.Clear;
            this.resetAnotherChance = resetAnotherChance.Execute;
        }

        public virtual IObservable<Unit> Execute(long gameId)
        {
            // Side effects run in this order for each emitted summary: reset another chance, clear
            // the pending game, record the metric, then possibly deduct a life. None run if the
            // gateway errors or before subscription.
            return classicModeGateway.ResignGame(gameId)
                .Do(_ => resetAnotherChance())
                .Do(_ => clearPendingGame())
                .Do(_ => metrics.GameResigned())
                .Do(SubstractLife)
                .AsUnitObservable()
                .PublishError(errorPublisher);
        }

        /// <summary>
        /// Deducts one life only when the returned summary reads as my turn, for example MyTurn
        /// true with no end reason and no pending friend approval.
        /// </summary>
        private void SubstractLife(GameSummary gameSummary) {
            if (gameSummary.IsInMyTurn())
                substractCurrency.Execute(Currency.Lives, 1, SubstractReason.ResignedGame, SubstractedAt.ClassicMode);
        }
    }
}
