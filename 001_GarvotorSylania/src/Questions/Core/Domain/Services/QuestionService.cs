/*
 * Serves questions from the local repository and tops it up from the remote gateway when
 * categories run low. Find pops directly while the requested category still has enough stock.
 * Otherwise Find fetches questions for every low category in one gateway call, stores them, and
 * only then pops. Refresh performs the same bulk top-up without popping, and completes at once
 * when no category is low.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Garvotor.Sylania.Questions.Core.Domain.Services
{
    public class QuestionService
    {
        private readonly QuestionRepository questionRepository;
        private readonly QuestionGateway questionGateway;
        /// <summary>
        /// A category counts as low when its stored count is at or below this value. For example,
        /// with 5, a count of 5 triggers a refresh but a count of 6 does not.
        /// </summary>
        private readonly int minQuestionsByCategory;

        protected QuestionService()
        {
        }

        public QuestionService(QuestionRepository questionRepository, QuestionGateway questionGateway, int minQuestionsByCategory)
        {
            this.questionRepository = questionRepository;
            this.questionGateway = questionGateway;
            this.minQuestionsByCategory = minQuestionsByCategory;
        }

        public virtual IObservable<Maybe<Question>> Find(Category category, string language)
        {
            if (NeedsToRefresh(category, language))
            {
                // The fetch covers every low category, not just the requested one, in a single
                // request.
                var categoriesToRefresh = FindCategoriesToRefresh(language);
                return questionGateway
                    .FindQuestions(language, categoriesToRefresh)
                    .Do(questions =>
                    {
                        // Saving happens in Do, ahead of Select, so the pop that follows reads the
                        // freshly stored questions.
                        Save(questions, language);
                    })
                    .Select(_ => FindQuestion(category, language));
            }

            // Pop runs immediately at call time, not on subscription. Its result is wrapped as a
            // one-value observable.
            return Observable.Return(questionRepository.Pop(category, language));
        }

        public bool HasQuestionsFor(Category category, string language)
        {
            return questionRepository.FindQuantityFor(category, language) > 0;
        }

        public virtual IObservable<Unit> Refresh(string language)
        {
            var categoriesToRefresh = FindCategoriesToRefresh(language);
            if (categoriesToRefresh.IsEmpty())
            {
                return Observable.ReturnUnit();
            }
            return questionGateway
                .FindQuestions(language, categoriesToRefresh)
                .Do(questions =>
                {
                    Save(questions, language);
                })
                .AsUnitObservable();
        }

        private List<Category> FindCategoriesToRefresh(string language)
        {
            var categories = EnumEx.GetValues<Category>();
            // Each Category value costs one repository count, and the categories are checked in
            // enum order.
            return categories.Where(category => NeedsToRefresh(category, language)).ToList();
        }

        private bool NeedsToRefresh(Category aCategory, string language)
        {
            return questionRepository.FindQuantityFor(aCategory, language) <= minQuestionsByCategory;
        }

        private void Save(List<Question> questions, string language)
        {
            questionRepository.Put(questions, language);
        }

        private Maybe<Question> FindQuestion(Category category, string language)
        {
            return questionRepository.Pop(category, language);
        }
    }
}
