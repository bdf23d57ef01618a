/*
 * Resolves a leftover pending guess for the current battle. It reports the guess to the server as
 * a wrong answer, stores the updated game locally and then clears the pending guesses. The
 * clearing runs on every path: a matching guess, no match at all, or an error in an earlier step.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Actions.AntiCheat
{
    public class SendPendingGuess
    {
        /// <summary>
        /// Sent in place of a chosen answer and paired with false in the BattleAnswer, so the
        /// stored guess counts as incorrect.
        /// </summary>
        private const int INCORRECT_ANSWER = -1;

        private readonly BattleGateway battleGateway;
        private readonly PendingGuessesRepository pendingGuessesRepository;
        private readonly BattleRepository battleRepository;

        public SendPendingGuess()
        {
            //for mocking
        }

        public SendPendingGuess(BattleGateway battleGateway, PendingGuessesRepository pendingGuessesRepository, BattleRepository battleRepository)
        {
            this.battleGateway = battleGateway;
            this.pendingGuessesRepository = pendingGuessesRepository;
            this.battleRepository = battleRepository;
        }

        /// <summary>
        /// Example: a guess stored for battle 42, with currentBattleId 42 and state ACTIVE, is
        /// sent, and the returned game is put in battleRepository. With currentBattleId 43, or with
        /// any state other than ACTIVE or WAITING_OPPONENTS, nothing is sent. FirstOrDefault yields
        /// one Unit in either case, which triggers Clean, and Catch turns any error into a Clean as
        /// well.
        /// </summary>
        public virtual IObservable<Unit> Execute(long currentBattleId, BattleState state)
        {
            return pendingGuessesRepository
                .Find()
                .Where(pendingGuess => isTheSameBattleId(currentBattleId, pendingGuess) && BattleIsActive(state))
                .SelectMany(pendingGuess => UpdateGame(pendingGuess))
                .Do(battleRepository.Put)
                .AsUnitObservable()
                .FirstOrDefault()
                .SelectMany(_ => pendingGuessesRepository.Clean())
                .Catch((Exception exception) => pendingGuessesRepository.Clean()); 
        }

        private static bool isTheSameBattleId(long currentBattleId, PendingGuess pendingGuess)
        {
            return pendingGuess.BattleId == currentBattleId;
        }

        private static bool BattleIsActive(BattleState state)
        {
            return state == BattleState.ACTIVE || state == BattleState.WAITING_OPPONENTS;
        }

        private IObservable<BattleGame> UpdateGame(PendingGuess pendingGuess)
        {
            // No consumables are reported with the incorrect answer; an empty list is sent.
            var answer = new List<BattleAnswer> { new BattleAnswer(pendingGuess.QuestionId, INCORRECT_ANSWER, false) };
            return battleGateway.UpdateGame(
                pendingGuess.BattleMatchMode,
                pendingGuess.Category,
                pendingGuess.Language,
                answer,
                new List<ConsumableUsed>());
        }
    }
}
