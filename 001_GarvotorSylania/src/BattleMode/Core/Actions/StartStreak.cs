/*
 * Asks the gateway to start a streak in a category for the battle's match mode and passes errors
 * through PublishError.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions {

    public class StartStreak {
        private readonly BattleGateway gateway;
        private readonly IObserver<Exception> errorPublisher;

        protected StartStreak() {
        }

        public StartStreak(BattleGateway gateway, IObserver<Exception> errorPublisher) {
            this.gateway = gateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(BattleGame battleGame, Category category) {
            // No local state is changed; the caller gets only a Unit when the gateway completes.
            return gateway.StartStreak(battleGame.BattleMatchMode, category)
                          .PublishError(errorPublisher);
        }
    }
}
