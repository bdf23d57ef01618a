/*
 * Checks the classic question stock. A refresh fetches questions for every Category in one server
 * request, and finds are served from the stored stock in id order. A category is requested again
 * once its stock runs low. Questions are kept by a UnityQuestionsRepository under this test's
 * prefs folder, so a service built later finds them too. QuestionServer records every request and
 * answers with eight questions per category.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Functional.Maybe;
using Garvotor.Sylania.Integration.ClassicMode;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure;
using Garvotor.Sylania.QuestionWarehouse.Shared;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using UnityEngine;
using Xunit;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.ClassicMode
{
    public class PrefetchedQuestionsTests : IDisposable
    {
        /// <summary>
        /// The stock level passed to QuestionService; with eight questions per category, five
        /// remain after three finds.
        /// </summary>
        private const int MinQuestionsByCategory = 5;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
        private readonly QuestionServer server = new QuestionServer();

        public PrefetchedQuestionsTests()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, folder);
            FrameLoop.Reset();
        }

        [Fact]
        public void QuestionsAreFetchedAheadForEveryCategoryAndServedFromTheStockUntilItRunsLow()
        {
            var questions = NewQuestionService();

            questions.Refresh("en").Subscribe();
            // Served ids come as 1, 2, 3 because QuestionServer numbers each category's questions
            // from 1.
            var served = Enumerable.Range(0, 3).Select(_ => Find(questions, Category.Sports)).ToList();

            // The single request asked for every value of Category at once.
            Assert.Equal(Enum.GetValues(typeof(Category)).Length, Assert.Single(server.Requests).Count);
            Assert.Equal(new long[] { 1, 2, 3 }, served.Select(question => question.Id));

            // After three finds, five remain, equal to MinQuestionsByCategory, and no request has
            // been made yet. This fourth find brings the second request, for Sports alone.
            Find(questions, Category.Sports);

            Assert.Equal(2, server.Requests.Count);
            Assert.Equal(new[] { Category.Sports }, server.Requests[1]);
        }

        [Fact]
        public void TheStockOutlivesARestart()
        {
            NewQuestionService().Refresh("en").Subscribe();

            // The new service has a new repository but the same prefs folder. It serves the stored
            // Arts question 1 without asking the server again.
            var afterRestart = Find(NewQuestionService(), Category.Arts);

            Assert.Single(server.Requests);
            Assert.Equal(1, afterRestart.Id);
            Assert.Equal(Category.Arts, afterRestart.Category);
        }

        private ClassicQuestionServiceModuleGateway NewQuestionService()
        {
            var repository = new UnityQuestionsRepository(new Player());
            return new ClassicQuestionServiceModuleGateway(new QuestionService(repository, server, MinQuestionsByCategory));
        }

        private static Question Find(ClassicQuestionServiceModuleGateway questions, Category category)
        {
            Question found = null;
            // Only a value emitted during Subscribe is captured; if none comes, null is returned.
            questions.Find(category, "en").Subscribe(question => found = question.Value);
            return found;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(PlayerPrefs.FolderVariable, null);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private class QuestionServer : QuestionGateway
        {
            private const int QuestionsByCategory = 8;
            public readonly List<List<Category>> Requests = new List<List<Category>>();

            public UniRx.IObservable<List<Question>> FindQuestions(string language, List<Category> categories)
            {
                // Recorded before answering, so the tests see each request's categories in call
                // order.
                Requests.Add(categories);
                // Ids run from 1 to 8 within each category and repeat across categories; the first
                // answer is marked right.
                return Observable.Return(categories.SelectMany(category => Enumerable.Range(1, QuestionsByCategory)
                    .Select(id => new Question(id, category + " " + id, new List<string> { "a", "b", "c", "d" },
                        AnswerOrdinal.First, category, QuestionType.Normal, new Dictionary<string, string>()))).ToList());
            }
        }

        private class Player : QuestionPlayerDetailsGateway
        {
            public Maybe<long> GetId()
            {
                return 42L.ToMaybe();
            }
        }
    }
}
