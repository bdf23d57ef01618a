/*
 * Serves battle questions from a local repository and refills it from BattleGateway when stock
 * runs low. A category needs a refill when its stored count for the language is at or below
 * minQuestionsByCategory. Find pops a question straight from the repository when its category is
 * stocked. Otherwise it fetches questions for every category that needs a refill, stores them, and
 * then pops. Refresh does the same fetch without popping and finishes at once when no category
 * needs a refill.
 */
using System;
using System.Linq;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Core.Domain.Services;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using System.Collections.Generic;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Core.Domain.Services
{
    public class QuestionService
    {
        private readonly QuestionRepository questionRepository;
        private readonly BattleGateway battleGateway;
        private readonly int minQuestionsByCategory;

        protected QuestionService()
        {
        }

        public QuestionService(QuestionRepository questionRepository,
            BattleGateway battleGateway,
            int minQuestionsByCategory)
        {
            this.questionRepository = questionRepository;
            this.battleGateway = battleGateway;
            this.minQuestionsByCategory = minQuestionsByCategory;
        }

        public virtual IObservable<Maybe<Question>> Find(Category category, string language)
        {
            // Example: with minQuestionsByCategory set to 5, a stored count of 6 pops directly,
            // while a count of 5 goes to the gateway.
            if (!NeedsToRefresh(category, language))
            {
                return Observable.Return(questionRepository.Pop(category, language));
            }

            // The fetch covers every low category, not only the one asked for, so one request
            // refills them all.
            var categories = FindCategoriesToRefresh(language);
            return battleGateway.FindQuestions(language, categories)
                .Do(questions => SaveOrTrhowErrorIfEmptyQuestions(questions, language))
                .Select(_ => FindQuestion(category, language));
        }

        public virtual IObservable<Unit> Refresh(string language)
        {
            List<Category> categories = FindCategoriesToRefresh(language);
            if (categories.IsEmpty())
            {
                return Observable.ReturnUnit();
            }

            return battleGateway.FindQuestions(language, categories)
                .Do(questions => SaveOrTrhowErrorIfEmptyQuestions(questions, language))
                .AsUnitObservable();
        }

        private List<Category> FindCategoriesToRefresh(string language)
        {
            var categories = EnumEx.GetValues<Category>();
            return categories.Where(category => NeedsToRefresh(category, language)).ToList();
        }

        private bool NeedsToRefresh(Category aCategory, string language)
        {
            // The check is inclusive: a count equal to the minimum still counts as low.
            return questionRepository.FindQuantityFor(aCategory, language) <= minQuestionsByCategory;
        }

        private void SaveOrTrhowErrorIfEmptyQuestions(List<Question> questions, string language)
        {
            // An empty response is thrown inside the Do step, so subscribers get it as OnError and
            // nothing is saved.
            if (questions.IsEmpty())
            {
                throw new Exception();
            }

            SaveQuestions(questions, language);
        }

        private void SaveQuestions(List<Question> questions, string language)
        {
            questionRepository.Put(questions, language);
        }

        private Maybe<Question> FindQuestion(Category category, string language)
        {
            return questionRepository.Pop(category, language);
        }
    }
}
