/*
 * Fetches one question per call for bingo from the shared question service, by category and
 * language, and returns its observable as given.
 */
using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// Bingo's questions come from the game's question warehouse.
    /// </summary>
    public class BingoQuestionServiceAdapter : BingoQuestionServiceGateway
    {
        private readonly QuestionService questionService;

        public BingoQuestionServiceAdapter(QuestionService questionService)
        {
            this.questionService = questionService;
        }

        /// <summary>
        /// An empty Maybe is passed through unchanged, so the caller must handle a category with no
        /// question.
        /// </summary>
        public IObservable<Maybe<Question>> Find(Category category, string language)
        {
            return questionService.Find(category, language);
        }
    }
}
