/*
 * Gives up the current turn of a game through the gateway, then clears local turn state and
 * charges one life. The image-questions flag is read when Execute is called, not when the returned
 * stream is subscribed, and is forwarded to the gateway.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using System;
using UniRx;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class ResignTurn
    {
        private readonly ClassicModeGateway classicModeGateway;
        private readonly SubstractCurrency substractCurrency;
        private readonly IObserver<Exception> errorPublisher;
        private readonly ClassicModeFeatureChecker featureChecker;
        private readonly Action clearPendingGame;
        private readonly Action resetAnotherChance;

        protected ResignTurn() {}

        public ResignTurn(ClassicModeGateway classicModeGateway, PendingGameRepository pendingGameRepository, 
            ResetAnotherChance resetAnotherChance,
            SubstractCurrency substractCurrency, IObserver<Exception> errorPublisher, ClassicModeFeatureChecker featureChecker)
        {
            this.classicModeGateway = classicModeGateway;
            this.substractCurrency = substractCurrency;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
            // The delegates are captured here, so pendingGameRepository and resetAnotherChance
            // must be non-null at construction.
            clearPendingGame = pendingGameRepository.Clear;
            this.resetAnotherChance = resetAnotherChance.Execute;
        }

        public virtual IObservable<Unit> Execute(long gameId)
        {
            var isImageQuestionsEnabled = featureChecker.IsImageQuestionsEnabled();

            // For each emitted value, in order: clear the pending game, reset another chance,
            // deduct one life. Unlike ResignGame, the deduction has no turn check, and a gateway
            // error skips all three.
            return classicModeGateway.ResignTurn(gameId, isImageQuestionsEnabled)
                .Do((_) => clearPendingGame())
                .Do((_) => resetAnotherChance())
                .Do((_) => substractCurrency.Execute(Currency.Lives, 1, SubstractReason.ResignedTurn, SubstractedAt.ClassicMode))
                .PublishError(errorPublisher);
        }
    }
}
