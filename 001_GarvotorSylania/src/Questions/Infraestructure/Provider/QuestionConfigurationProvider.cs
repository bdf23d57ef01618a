/*
 * Static holder for the questions module's shared dependencies. Each Set method stores one
 * dependency in a static field, and the matching Provide method returns it. The fields start null,
 * so each Set must run before its Provide is used, and a later Set replaces the value for every
 * caller.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using UniRx;
using System;
using Garvotor.Sylania.Questions.Shared;

namespace Garvotor.Sylania.Questions.Infraestructure.Provider
{
    public static class QuestionConfigurationProvider
    {
        static Subject<Exception> ErrorPublisher;
        static UrlResolver UrlResolver;
        static HttpGateway HttpGateway;
        static QuestionPlayerDetailsGateway PlayerDetails;
        static GameLanguageService GameLanguageService;

        public static void SetErrorPublisher(Subject<Exception> errorPublisher)
        {
            ErrorPublisher = errorPublisher;
        }

        /// <summary>
        /// The stored Subject is handed out only through its IObserver side. Callers can push
        /// errors through it but cannot subscribe via this accessor.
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

    }
}
