/*
 * Entry point that places the module's external dependencies into QuestionConfigurationProvider.
 * It must run before any QuestionServiceProvider method, because those factories read the provider
 * when they create instances and the instances are then cached.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.QuestionWarehouse.Infraestructure.Provider;
using Garvotor.Sylania.QuestionWarehouse.Shared;
using UniRx;
using System;

namespace Garvotor.Sylania.QuestionWarehouse
{
    public class QuestionsModule
    {
        public static void Init(Subject<Exception> errorPublisher, UrlResolver urlResolver, HttpGateway httpGateway, GameLanguageService gameLanguageService, QuestionPlayerDetailsGateway questionPlayerDetailsGateway, Clock clock)
        {
            // Each setter only assigns a static field, so the order of these calls does not
            // matter.
            QuestionConfigurationProvider.SetPlayerDetails(questionPlayerDetailsGateway);
            QuestionConfigurationProvider.SetErrorPublisher(errorPublisher);
            QuestionConfigurationProvider.SetUrlResolver(urlResolver);
            QuestionConfigurationProvider.SetHttpGateway(httpGateway);
            QuestionConfigurationProvider.SetGameLanguageService(gameLanguageService);
            QuestionConfigurationProvider.SetClock(clock);
        }
    }
}
