/*
 * Sends a stored pending guess for the current battle to the server as a wrong answer, then clears
 * the pending-guess store. The work only happens when the "duel_battle_anticheat_questions" toggle
 * is enabled. A guess is sent only if it belongs to the current battle id and the battle is active
 * or waiting for opponents. The game returned by the gateway replaces the cached battle. With the
 * toggle off, a single Unit is returned and nothing is read or written.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Inventory.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.BattleMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Test.Unit.BattleMode.Core.Actions.AntiCheat
{
    public class SendPendingGuess
    {
        /// <summary>
        /// Sent as the answer value of every forced wrong answer.
        /// </summary>
        private const int INCORRECT_ANSWER = -1;
        private readonly BattleGateway battleGateway;
        private readonly PendingGuessesRepository pendingGuessesRepository;
        private readonly FeatureToggleService featureToggleService;
        private readonly BattleRepository battleRepository;

        public SendPendingGuess()
        {
        }

        public SendPendingGuess(
            BattleGateway battleGateway,
            PendingGuessesRepository pendingGuessesRepository,
            FeatureToggleService featureToggleService,
            BattleRepository battleRepository)
        {
            this.battleGateway = battleGateway;
            this.pendingGuessesRepository = pendingGuessesRepository;
            this.featureToggleService = featureToggleService;
            this.battleRepository = battleRepository;
        }

        public virtual IObservable<UniRx.Unit> Execute(long currentBattleId, BattleState state)
        {
            if (featureToggleService.IsEnabled("duel_battle_anticheat_questions"))
            {
                return pendingGuessesRepository.Find()
                    .Where(pendingGuess => isTheSameBattleId(currentBattleId, pendingGuess) && BattleIsActive(state))
                    .SelectMany(pendingGuess => UpdateGame(pendingGuess))
                    .Do(battleRepository.Put)
                    .AsUnitObservable()
                    .FirstOrDefault()
                    .SelectMany(_ => pendingGuessesRepository.Clean())
                    .Catch((System.Exception exception) => pendingGuessesRepository.Clean());
            }
            return Observable.ReturnUnit();
        }


        private static bool isTheSameBattleId(long currentBattleId, PendingGuess pendingGuess)
        {
            return pendingGuess.BattleId == currentBattleId;
        }

        private static bool BattleIsActive(BattleState state)
        {
            return state == BattleState.ACTIVE || state == BattleState.WAITING_OPPONENTS;
        }

        private IObservable<BattleGame> UpdateGame(PendingGuess pendingGuess) {
            // Each guess becomes one answer with INCORRECT_ANSWER and false. No consumables are
            // sent with it.
            var battleAnswers = new List<BattleAnswer>
            {
                new BattleAnswer(pendingGuess.QuestionId, INCORRECT_ANSWER, false)
            };

            return battleGateway.UpdateGame(pendingGuess.BattleMatchMode,
                pendingGuess.Category,
                pendingGuess.Language,
                battleAnswers,
                new List<Garvotor.Sylania.Inventory.Core.Domain.ConsumableUsed>());
        }
    }
}
