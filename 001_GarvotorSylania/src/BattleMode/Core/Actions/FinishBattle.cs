/*
 * Finishes a battle's reward on the server through FinishReward, then clears the locally cached
 * battle for that match mode after each successful emission. If the request fails, no clear
 * happens and the cache keeps the battle.
 */
using System;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions
{
    public class FinishBattle
    {
        private readonly BattleGateway battleGateway;
        private readonly BattleRepository battleRepository;
        private readonly IObserver<Exception> errorPublisher;

        public FinishBattle()
        {
            // for mocking
        }

        public FinishBattle(BattleGateway battleGateway, BattleRepository battleRepository, IObserver<Exception> errorPublisher)
        {
            this.battleGateway = battleGateway;
            this.battleRepository = battleRepository;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<Unit> Execute(BattleMatchMode matchMode)
        {
            // Clear sits in Do, so it runs only on emitted values and never on errors, which go
            // through PublishError with errorPublisher.
            return battleGateway.FinishReward(matchMode)
                .Do(_ => battleRepository.Clear(matchMode))
                .PublishError(errorPublisher);
        }
    }
}
