/*
 * Serves questions per category and language from a local repository and tops it up from the
 * remote gateway when stock runs low. A category counts as low when its stored count is at or
 * below minQuestionsByCategory. Find and Refresh request every low category for the language in
 * one gateway call and save the results, and Find then pops one question. The protected
 * parameterless constructor leaves all three fields unset for subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services
{
    public class QuestionService
    {
        private readonly QuestionRepository questionRepository;
        private readonly QuestionGateway questionGateway;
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

        /// <summary>
        /// When the requested category is not low, the popped question is returned at once with no
        /// network call. Otherwise the fetch covers every low category, not only the requested one:
        /// with a minimum of 5 and counts A=2, B=10, C=5, a request for A fetches both A and C.
        /// </summary>
        public virtual IObservable<Maybe<Question>> Find(Category category, string language)
        {
            if (!NeedsToRefresh(category, language))
            {
                return Observable.Return(questionRepository.Pop(category, language));
            }

            var categories = FindCategoriesToRefresh(language);
            return questionGateway
                .FindQuestions(language, categories)
                .Do(questions => { Save(questions, language); })
                .Select(_ => FindQuestion(category, language));
        }

        public bool HasQuestionsFor(Category category, string language)
        {
            return questionRepository.FindQuantityFor(category, language) > 0;
        }

        public virtual IObservable<Unit> Refresh(string language)
        {
            var categories = FindCategoriesToRefresh(language);

            // Skips the network when no category is low and emits a single Unit.
            if (categories.IsEmpty())
                return Observable.ReturnUnit();

            return questionGateway
                .FindQuestions(language, categories)
                .Do(questions => { Save(questions, language); })
                .AsUnitObservable();
        }

        private List<Category> FindCategoriesToRefresh(string language)
        {
            var categories = EnumEx.GetValues<Category>();
            return categories.Where(category => NeedsToRefresh(category, language)).ToList();
        }

        private bool NeedsToRefresh(Category aCategory, string language)
        {
            // The test is "<=", so a category holding exactly the minimum is still refreshed: with
            // a minimum of 5, five stored questions trigger a fetch and six do not.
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
