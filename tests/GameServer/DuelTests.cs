using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Rating.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Tests.Accounts;
using Tests.Battle;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.GameServer
{
    /// <summary>
    /// A duel against the game server stand-in through the game's own gateways: the battle's questions come from the
    /// question warehouse, none twice; a finished duel's refresh brings the player's new rating, kept where the home
    /// header reads it.
    /// </summary>
    public class DuelTests : AgainstGameServer
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so this gateway and its session store
        /// are shared by every player in one test only.
        /// </summary>
        private readonly UnityHttpGateway http = new UnityHttpGateway(new UnitySessionStore());

        [Fact]
        public void AStreakInOneCategoryIsDealtNoQuestionTwice()
        {
            var player = SignUp(http, "dan", 20);
            // The question service is given an in-memory repository and the http question gateway,
            // so the questions come from the server's warehouse.
            var findQuestion = new FindQuestion(new BattleQuestionServiceModuleGateway(new QuestionService(
                new InMemoryQuestionsRepository(), new HttpQuestionGateway(Resolver(player), http), 5)), new Subject<Exception>(), new GameLanguage("en"));

            // Six requests, each awaited before the next one, all in History; only the question
            // ids are kept.
            var dealt = Enumerable.Range(0, 6).Select(_ => Wait(findQuestion.Execute(Category.History)).Value.Id).ToList();

            // The distinct count equals the total only when no id repeats.
            Assert.Equal(dealt.Count, dealt.Distinct().Count());
        }

        [Fact]
        public void TheWinnersRefreshOfTheFinishedDuelKeepsTheirNewRating()
        {
            var winner = SignUp(http, "ann", 20);
            // The winner's one right answer is the first History question the warehouse returns.
            var question = Wait(new HttpQuestionGateway(Resolver(winner), http).FindQuestions("en", new List<Category> { Category.History }))[0];
            // The winner answers once right and three times wrong; the second player below answers
            // three times wrong.
            Play(winner, new BattleAnswer(question.Id, question.CorrectAnswer.ToIndex(), true), Wrong(), Wrong(), Wrong());
            Play(SignUp(http, "bob", 20), Wrong(), Wrong(), Wrong());
            // Bob's sign-up ran last on the shared gateway, so the winner logs in again and the
            // refresh below runs under the winner's session.
            Wait(new HttpAuthenticationGateway(Resolver(winner), http).LogInWithEmail("ann@example.com", null, Maybe<string>.Nothing, "UTC"));
            var ratings = new EloRatingService(new InMemoryEloRatingRepository(), winner, new NoMetrics());

            // The refresh stores the rating alone: it never asks FindPlayerEloRating.
            Wait(new RefreshBattleFromServer(new HttpBattleGateway(Resolver(winner), http), new InMemoryBattleRepository(),
                new BattleEloRatingModuleGateway(null, ratings), new Subject<Exception>()).Execute(BattleMatchMode.DUEL));

            // FindElo reads from the same in-memory repository the refresh wrote into; the outer
            // Value unwraps the Maybe.
            Assert.Equal(1016, Wait(ratings.FindElo()).Value.Value);
        }

        /// <summary>Joins a duel (or opens one) and sends each answer as a streak of its own in History.</summary>
        private void Play(LoggedPlayer player, params BattleAnswer[] answers)
        {
            // The gateway is built for the given player's resolver, but it sends through the
            // test's shared http gateway.
            var battles = new HttpBattleGateway(Resolver(player), http);
            Wait(battles.StartGame("en", "DUEL"));
            foreach (var answer in answers)
            {
                // Each answer goes in an update of its own, so every answer is a separate streak.
                Wait(battles.UpdateGame(BattleMatchMode.DUEL, Category.History, "en", new List<BattleAnswer> { answer }, new List<ConsumableUsed>()));
            }
        }

        /// <summary>
        /// Question id 0, answer index -1, flag false.
        /// </summary>
        private static BattleAnswer Wrong() => new BattleAnswer(0, -1, false);

        /// <summary>
        /// Subscribes, runs frames for up to 20 seconds, and returns the last value emitted. Last
        /// throws InvalidOperationException if the request emitted nothing.
        /// </summary>
        private static T Wait<T>(UniRx.IObservable<T> request)
        {
            var answers = new List<T>();
            request.Subscribe(answers.Add);
            FrameLoop.RunUntilSettled(TimeSpan.FromSeconds(20));
            return answers.Last();
        }

        /// <summary>
        /// Metrics that discard the Elo balance handed to them.
        /// </summary>
        private class NoMetrics : Metrics
        {
            public override void SetEloBalance(int balance)
            {
            }
        }
    }
}
