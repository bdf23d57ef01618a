/*
 * Closes the pending guesses of a turn: reports the rating of the last guess, sends all pending
 * guesses with the consumables and rating to the server, then clears the pending game and applies
 * the server's answer. Applying updates the crown limit flag, adds the settings' win crowns when a
 * won game allows it, and on an unsuccessful guess takes one life and resets the another chances.
 * Execute reads the pending game before the request, so guesses must already be in the pending
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.AnotherChance.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    /// <summary>
    /// Ends a question of the turn: sends the turn's pending guesses, the consumables used and the
    /// rating, and applies what the server answers. A won game earns the crowns the settings give
    /// (unless the crown limit is reached); a failed guess ends the turn, costs a life and resets
    /// the another chances.
    /// </summary>
    public class GetNextStep
    {
        /// <summary>
        /// Step type that marks the last guess as a crown question in the metrics.
        /// </summary>
        private const string CrownStep = "CROWN";

        private readonly ClassicModeGateway gateway;
        private readonly PendingGameRepository pendingGameRepository;
        private readonly Metrics metrics;
        private readonly AddCrowns addCrowns;
        private readonly SubstractCurrency substractCurrency;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly ResetAnotherChance resetAnotherChance;
        private readonly CrownLimitPolicy crownLimitPolicy;
        private readonly IObserver<Exception> errorPublisher;
        private readonly AppSettingsService appSettingsService;
        private readonly ClassicModeFeatureChecker featureChecker;
        private readonly ClassicQuestionGuessServiceGateway questionGuessServiceGateway;

        /// <summary>
        /// Leaves every field null, so on such an instance only an override of Execute can run.
        /// </summary>
        protected GetNextStep()
        {
        }

        public GetNextStep(ClassicModeGateway gateway, PendingGameRepository pendingGameRepository, Metrics metrics,
            AddCrowns addCrowns, SubstractCurrency substractCurrency, ConsumablesRepository consumablesRepository,
            ResetAnotherChance resetAnotherChance, CrownLimitPolicy crownLimitPolicy, IObserver<Exception> errorPublisher,
            AppSettingsService appSettingsService, ClassicModeFeatureChecker featureChecker,
            ClassicQuestionGuessServiceGateway questionGuessServiceGateway)
        {
            this.gateway = gateway;
            this.pendingGameRepository = pendingGameRepository;
            this.metrics = metrics;
            this.addCrowns = addCrowns;
            this.substractCurrency = substractCurrency;
            this.consumablesRepository = consumablesRepository;
            this.resetAnotherChance = resetAnotherChance;
            this.crownLimitPolicy = crownLimitPolicy;
            this.errorPublisher = errorPublisher;
            this.appSettingsService = appSettingsService;
            this.featureChecker = featureChecker;
            this.questionGuessServiceGateway = questionGuessServiceGateway;
        }

        public virtual IObservable<GameAdvanced> Execute(long gameId, QuestionRate rate, bool isCorrectGuess,
            QuestionType questionType)
        {
            // With no pending game the guesses list is empty, the last guess null and the step
            // type null.
            var guesses = pendingGameRepository.Find().Select(game => game.Guesses).OrElse(new List<PlayerGuess>());
            var lastGuess = guesses.LastOrDefault();
            var stepType = lastGuess != null ? lastGuess.StepType : null;
            // Metrics are reported only when there is a last guess; the crown flag is true when
            // its step type is CROWN.
            if (lastGuess != null)
            {
                metrics.QuestionRated(isCorrectGuess, rate, stepType == CrownStep, questionType,
                    questionGuessServiceGateway.FindGuessElapsedTime(lastGuess.QuestionId));
            }

            // On each response the pending game is cleared before Apply runs, so the guesses just
            // sent are not kept for another request.
            return gateway.GuessAndGetNextStep(gameId, guesses, consumablesRepository.Take(), rate, stepType,
                    featureChecker.IsImageQuestionsEnabled())
                .Do(_ => pendingGameRepository.Clear())
                .Do(Apply)
                .PublishError(errorPublisher);
        }

        private void Apply(GameAdvanced gameAdvanced)
        {
            // The If calls chain on the same GameAdvanced: reaching the crown limit sets the
            // policy flag to true, being able to add crowns sets it to false.
            gameAdvanced
                .IfCrownLimitReached(() => crownLimitPolicy.Update(true))
                .IfCanAddCrowns(() => crownLimitPolicy.Update(false))
                .IfMyselfWonGame(_ => gameAdvanced.IfCanAddCrowns(() => addCrowns.Execute(WinGameCrowns())))
                .IfMyselfGuessedUnsuccessfully(() =>
                {
                    // An unsuccessful guess costs exactly one life, recorded as a loss in classic
                    // mode, and the another chances start over.
                    substractCurrency.Execute(Currency.Lives, 1, SubstractReason.Lose, SubstractedAt.ClassicMode);
                    resetAnotherChance.Execute();
                });
        }

        private int WinGameCrowns()
        {
            // Read from the app settings at the moment of the win.
            return appSettingsService.Get().ClassicMode.Rewards.WinGameCrownsReward;
        }
    }
}
