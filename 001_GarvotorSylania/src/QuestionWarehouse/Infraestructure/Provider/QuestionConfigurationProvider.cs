/*
 * Static holder for the question module's dependencies. Each Set method stores a process-wide
 * value and the matching Provide method returns whatever was last set, which is null before any
 * Set call. QuestionsModule.Init must therefore run before anything that reads from here, such as
 * the factories in QuestionServiceProvider.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.QuestionWarehouse.Shared;
using Garvotor.Sylania.Questions.Core.Domain.Services;
using UniRx;
using System;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider
{
    public static class QuestionConfigurationProvider
    {
        /// <summary>
        /// Kept as a Subject so the same instance can also be subscribed to by whoever created it.
        /// </summary>
        private static Subject<Exception> ErrorPublisher;
        private static UrlResolver UrlResolver;
        private static HttpGateway HttpGateway;
        /// <summary>
        /// UnityQuestionsRepository uses this to put the current user id into its storage keys.
        /// </summary>
        private static QuestionPlayerDetailsGateway PlayerDetails;
        private static GameLanguageService GameLanguageService;
        private static Clock Clock;

        public static void SetErrorPublisher(Subject<Exception> errorPublisher)
        {
            ErrorPublisher = errorPublisher;
        }

        /// <summary>
        /// Returned only as an IObserver, so callers of this accessor can push errors but cannot
        /// subscribe.
        /// </summary>
        public static IObserver<Exception> ProvideErrorPublisher()
        {
            return ErrorPublisher;
        }
        
        public static void SetUrlResolver(UrlResolver urlResolver)
        {
            UrlResolver = urlResolver;
        }

        public static UrlResolver ProvideUrlResolver()
        {
            return UrlResolver;
        }

        public static void SetHttpGateway(HttpGateway httpGateway)
        {
            HttpGateway = httpGateway;
        }

        public static HttpGateway ProvideHttpGateway()
        {
            return HttpGateway;
        }

        public static void SetPlayerDetails(QuestionPlayerDetailsGateway playerDetails)
        {
            PlayerDetails = playerDetails;
        }

        public static QuestionPlayerDetailsGateway ProvidePlayerDetails()
        {
            return PlayerDetails;
        }

        public static void SetGameLanguageService(GameLanguageService gameLanguageService)
        {
            GameLanguageService = gameLanguageService;
        }

        public static GameLanguageService ProvideGameLanguageService()
        {
            return GameLanguageService;
        }

        public static void SetClock(Clock clock)
        {
            Clock = clock;
        }

        public static Clock ProvideClock()
        {
            return Clock;
        }
    }
}
