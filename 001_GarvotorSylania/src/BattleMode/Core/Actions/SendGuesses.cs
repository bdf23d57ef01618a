/*
 * Submits a round of answers for a battle and keeps local state in step with the server's reply.
 * Execute takes the pending consumables from the inventory gateway, sends them with the category,
 * game language and answers, and then runs three side effects in order on each battle the server
 * returns. It stores the battle, updates the local Elo rating when one came back and reports
 * streak metrics. Errors in the chain go through PublishError with the shared error observer.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Actions {

    public class SendGuesses {
        private readonly BattleGateway gateway;
        private readonly BattleInventoryGateway inventoryGateway;
        private readonly BattleRepository battleRepository;
        private readonly GameLanguageService gameLanguageService;
        private readonly BattleEloRatingGateway battleEloRatingGateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly Metrics metrics;
        private readonly BattlePlayerDetailsGateway playerDetails;
        private readonly BattleAnswerGateway battleAnswerGateway;

        /// <summary>
        /// Leaves every dependency unset; since Execute is virtual, a subclass can override it.
        /// </summary>
        protected SendGuesses() {
        }

        public SendGuesses(BattleGateway gateway,
                            BattleInventoryGateway inventoryGateway,
                            BattleRepository battleRepository,
                            GameLanguageService gameLanguageService,
                            BattleEloRatingGateway battleEloRatingGateway,
                            IObserver<Exception> errorPublisher,
                            Metrics metrics,
                            BattlePlayerDetailsGateway playerDetails,
                            BattleAnswerGateway battleAnswerGateway) {
            this.gateway = gateway;
            this.inventoryGateway = inventoryGateway;
            this.battleRepository = battleRepository;
            this.gameLanguageService = gameLanguageService;
            this.battleEloRatingGateway = battleEloRatingGateway;
            this.errorPublisher = errorPublisher;
            this.metrics = metrics;
            this.playerDetails = playerDetails;
            this.battleAnswerGateway = battleAnswerGateway;

        }

        public virtual IObservable<BattleGame> Execute(BattleGame previousBattle, Category category, List<BattleAnswer> answers) {
            // Consumables are taken when Execute is called, before the update is sent and whether
            // or not the result is ever subscribed to.
            List<ConsumableUsed> consumables = inventoryGateway.TakeConsumables();
            return gateway.UpdateGame(previousBattle.BattleMatchMode, category, this.gameLanguageService.GetGameLanguage(), answers, consumables)
                .Do(UpdateLocalRepository)
                .Do(UpdateLocalEloRating)
                .Do((BattleGame _) => SendMetrics(previousBattle, category, answers))
                .PublishError(errorPublisher);
        }

        private void UpdateLocalRepository(BattleGame battleGame) {
            battleRepository.Put(battleGame);
        }

        private void UpdateLocalEloRating(BattleGame updatedBattle) {
            // The Elo gateway is called only when the returned battle carries a new rating.
            MaybeSideEffects.Do(updatedBattle.NewEloRating, newEloRating => battleEloRatingGateway.UpdateElo(newEloRating));
        }

        private void SendMetrics(BattleGame battleGame, Category category, List<BattleAnswer> answers) {
            // Nothing is reported when no player id is available.
            MaybeSideEffects.Do(playerDetails.GetId(), userId => {
                // For example, 4 answers are reported as 3 correct answers.
                int correctAnswers = answers.Count - 1;
                // Chances and, later, seconds left are read from the battle that was passed to
                // Execute.
                int chancesByPlayer = battleGame.GetProgress(userId).GetCurrentPlayerChances();
                int totalAnswersCorrect = battleAnswerGateway.GetTotalAnswersCorrect();
                int totalAnswersIncorrect = battleAnswerGateway.GetTotalAnswersIncorrect();
                metrics.BattleStreak(
                    battleGame.Id,
                    battleGame.HasOpponent(),
                    correctAnswers,
                    chancesByPlayer,
                    battleGame.SecondsLeft(),
                    category,
                    battleGame.BattleMatchMode,
                    totalAnswersCorrect,
                    totalAnswersIncorrect);
            });
        }
    }
}
