/*
 * Builds the question module's services through DependencyProvider.GetOrInstanciate, passing one
 * factory lambda for each type. QuestionService gets a PlayerPrefs-backed repository and an HTTP
 * gateway. Every factory reads its dependencies from QuestionConfigurationProvider, so that
 * provider must be filled first.
 */
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure;
using Garvotor.Sylania.Questions.Core.Domain.Services;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider;
using Garvotor.Sylania.Shared.Infrastructure.Provider;
using Garvotor.Sylania.Questions.Core.Infraestructure;
using Garvotor.Sylania.Questions.Core.Domain;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider
{
    public static class QuestionServiceProvider
    {
        public static QuestionService ProvideQuestionService()
        {
            // The 5 is minQuestionsByCategory: a category with five or fewer stored questions is
            // fetched again.
            return DependencyProvider.GetOrInstanciate<QuestionService>(() => new QuestionService(new UnityQuestionsRepository(QuestionConfigurationProvider.ProvidePlayerDetails()), ProvideQuestionGateway(), 5));
        }

        public static AnswerEventPublisher ProvideAnswerEventPublisher()
        {
            return DependencyProvider.GetOrInstanciate<AnswerEventPublisher>(() => new AnswerEventPublisher());
        }

        public static QuestionAnswerService ProvideQuestionAnswerService()
        {
            return DependencyProvider.GetOrInstanciate<QuestionAnswerService>(() => new QuestionAnswerService(ProvideAnswerEventPublisher(), ProvideQuestionAnswerRepository()));
        }

        private static QuestionGateway ProvideQuestionGateway()
        {
            // Registered under the QuestionGateway interface type, so that is the type the lookup
            // is keyed on.
            return DependencyProvider.GetOrInstanciate<QuestionGateway>(() => new HttpQuestionGateway(QuestionConfigurationProvider.ProvideUrlResolver(), QuestionConfigurationProvider.ProvideHttpGateway()));
        }

        private static QuestionAnswerRepository ProvideQuestionAnswerRepository()
        {
            return DependencyProvider.GetOrInstanciate<QuestionAnswerRepository>(() => new InMemoryQuestionAnswerRepository());
        }

        public static QuestionGuessElapsedTimeService ProvideQuestionGuessElapsedTimeService()
        {
            var guessElapsedTimeRepository = new InMemoryQuestionGuessElapsedTimeRepository();
            return DependencyProvider.GetOrInstanciate<QuestionGuessElapsedTimeService>(() => new QuestionGuessElapsedTimeService(QuestionConfigurationProvider.ProvideClock(), guessElapsedTimeRepository));
        }
    }
}
