using System;
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Integration.BattleMode;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Tests.Battle
{
    /// <summary>
    /// A duel asks its questions by category: they come from the question warehouse, in the game
    /// language, through the battle module's gateway.
    /// </summary>
    public class BattleQuestionsTests
    {
        [Fact]
        public void QuestionOfTheChosenCategoryComesInTheGameLanguage()
        {
            var server = new QuestionServer();
            var findQuestion = new FindQuestion(
                new BattleQuestionServiceModuleGateway(new QuestionService(new InMemoryQuestionsRepository(), server, 1)),
                new Subject<Exception>(), new GameLanguage("es"));

            Maybe<Question> found = Maybe<Question>.Nothing;
            findQuestion.Execute(Category.Sports).Subscribe(question => found = question);

            Assert.Equal(new List<string> { "es" }, server.Languages);
            Assert.Equal(Category.Sports, found.Value.Category);
            Assert.Equal("¿Quién ganó?", found.Value.Statement);
        }
    }
}
