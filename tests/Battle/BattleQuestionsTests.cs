/*
 * Runs two battle actions against in-memory servers and checks what reaches them. FindQuestion
 * asks the battle module's question gateway. That gateway goes to a QuestionService over the
 * QuestionServer, which records the language asked for. SendGuesses sends a turn's answers to the
 * BattleServer, which records them as one line and returns duel 77 carrying the NewRating set by
 * the test. The nested classes answer the other gateways with fixed values, and Ratings records
 * each rating it is asked to store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Tests.Battle
{
    /// <summary>
    /// A duel asks its questions by category: they come from the question warehouse, in the game
    /// language, through the battle module's gateway. The answers go to the server in one turn;
    /// the duel it answers is kept and its new rating stored.
    /// </summary>
    public class BattleQuestionsTests
    {
        [Fact]
        public void QuestionOfTheChosenCategoryComesInTheGameLanguage()
        {
            var server = new QuestionServer();
            // Errors go to a new Subject that nothing observes, and the game language is "es".
            var findQuestion = new FindQuestion(
                new BattleQuestionServiceModuleGateway(new QuestionService(new InMemoryQuestionsRepository(), server, 1)),
                new Subject<Exception>(), new GameLanguage("es"));

            // Starts as Nothing, so found.Value below fails if no question was emitted during
            // Subscribe.
            Maybe<Question> found = Maybe<Question>.Nothing;
            findQuestion.Execute(Category.Sports).Subscribe(question => found = question);

            // One request in "es" is expected. The server returns a Geography and a Sports
            // question, and only the Sports one must come out.
            Assert.Equal(new List<string> { "es" }, server.Languages);
            Assert.Equal(Category.Sports, found.Value.Category);
            Assert.Equal("¿Quién ganó?", found.Value.Statement);
        }

        [Fact]
        public void AnswersOfATurnAreSentTogetherAndTheDuelsNewRatingIsKept()
        {
            // The duel that comes back will carry a rating of 1520, and SendGuesses is expected to
            // hand it to Ratings.
            var server = new BattleServer { NewRating = new BattlePlayerEloRating(1520).ToMaybe() };
            var battles = new InMemoryBattleRepository();
            var ratings = new Ratings();
            var sendGuesses = new SendGuesses(server, new Inventory(), battles, new GameLanguage("es"), ratings,
                new Subject<Exception>(), new NoMetrics(), new NoPlayer(), new NoAnswers());

            BattleGame duel = null;
            // This only produces a duel to answer. Its "es DUEL" start line is not checked here.
            server.StartGame("es", "DUEL").Subscribe(started => duel = started);

            sendGuesses.Execute(duel, Category.Arts,
                new List<BattleAnswer> { new BattleAnswer(5, 1, true), new BattleAnswer(6, 3, false) }).Subscribe();

            // The line is the mode, the category, the language, then each answer as question
            // id:answer index:correct, all joined by spaces. So (5,1,true) and (6,3,false) give
            // "5:1:True 6:3:False". Single also checks that the answers went in one call.
            Assert.Equal("DUEL Arts es 5:1:True 6:3:False", server.Sent.Single());
            // Id 77 is the id of every game BattleServer builds, so this shows the returned duel
            // was saved under DUEL.
            Assert.Equal(77, battles.Get(BattleMatchMode.DUEL).Value.Id);
            Assert.Equal(new List<int> { 1520 }, ratings.Stored);
        }

        /// <summary>
        /// Finds no rating, and keeps the integer value of each rating passed to UpdateElo.
        /// </summary>
        private class Ratings : BattleEloRatingGateway
        {
            public readonly List<int> Stored = new List<int>();

            public UniRx.IObservable<Maybe<BattlePlayerEloRating>> FindEloRating() =>
                Observable.Return(Maybe<BattlePlayerEloRating>.Nothing);

            public void UpdateElo(BattlePlayerEloRating eloRating) => Stored.Add(eloRating.Value);
        }

        private class Inventory : BattleInventoryGateway
        {
            public bool HasEnoughLives() => true;
            public List<ConsumableUsed> TakeConsumables() => new List<ConsumableUsed>();
            public void SubstractLifes(int amount, bool isFriendlyTeamDuel) { }
        }

        private class NoPlayer : BattlePlayerDetailsGateway
        {
            public Maybe<long> GetId() => Maybe<long>.Nothing;
        }

        private class NoAnswers : BattleAnswerGateway
        {
            public void PublishStartAnswering() { }
            public void PublishQuestionAnswered(bool correct) { }
            public int GetTotalAnswersCorrect() => 0;
            public int GetTotalAnswersIncorrect() => 0;
        }

        private class NoMetrics : Metrics
        {
        }
    }
}
