/*
 * Builds the bingo use-case objects, pulling their dependencies from BingoConfigurationProvider
 * and BingoServiceProvider. Some go through DependencyProvider.GetOrInstanciate keyed by their own
 * type, with the lambda as the factory. GenerateCard and the four guess and question actions are
 * instead created with new on every call. Each dependency fetched through
 * BingoConfigurationProvider has to be registered in DependencyProvider before these methods run.
 */
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Actions;
using Garvotor.Sylania.Bingo.Core.CategoriesFactories;
using Garvotor.Sylania.Shared.Infrastructure.Provider;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public static class BingoActionProvider
    {
        public static GenerateCard ProvideGenerateCardAction(int lineSize)
        {
            // lineSize goes to a BalancedCategoriesFactory that is built fresh for each
            // GenerateCard.
            return new GenerateCard(new BalancedCategoriesFactory(lineSize),
                BingoConfigurationProvider.GetConfigurationFetcher());
        }
        
        public static RequestInterstitial ProvideLoadInterstitialAction()
        {
            return DependencyProvider.GetOrInstanciate<RequestInterstitial>(() =>
                new RequestInterstitial(BingoConfigurationProvider.GetAdsService()));
        }
        
        public static ShowInterstitial ProvideShowInterstitialAction()
        {
            return DependencyProvider.GetOrInstanciate<ShowInterstitial>(() =>
                new ShowInterstitial(BingoConfigurationProvider.GetAdsService()));
        }
        
        public static CollectReward ProvideCollectReward()
        {
            return DependencyProvider.GetOrInstanciate<CollectReward>(() => new CollectReward(
                BingoServiceProvider.ProvideApiGateway()
            ));
        }
        
        public static RulesWereShown ProvideRulesWereShown()
        {
            return DependencyProvider.GetOrInstanciate<RulesWereShown>(() => new RulesWereShown(
                BingoServiceProvider.ProvideRulesRepository()
            ));
        }
        
        public static RulesMarkAsShown ProvideRulesMarkAsShown()
        {
            return DependencyProvider.GetOrInstanciate<RulesMarkAsShown>(() => new RulesMarkAsShown(
                BingoServiceProvider.ProvideRulesRepository()
            ));
        }

        public static SendGuesses ProvideSendGuesses()
        {
            // SendGuesses, ClearGuessesBuffer and ConsumeQuestion all take their buffer from
            // ProvideGuessesBufferRepository, so they work on whatever DependencyProvider holds
            // under GuessesBufferRepository.
            return new SendGuesses(BingoServiceProvider.ProvideGuessesBufferRepository(),
                                         BingoConfigurationProvider.GetConsumablesRepository(),
                                         BingoServiceProvider.ProvideApiGateway());
        }
        
        public static ClearGuessesBuffer ProvideClearGuessesBuffer()
        {
            return new ClearGuessesBuffer(BingoServiceProvider.ProvideGuessesBufferRepository());
        }

        public static ConsumeQuestion ProvideConsumeQuestion()
        {
            return new ConsumeQuestion(BingoServiceProvider.ProvideGuessesBufferRepository());
        }

        public static FindQuestion ProvideFindQuestion()
        {
            // The question service, error publisher and language are resolved on each call, so a
            // value registered later is picked up by the next FindQuestion.
            return new FindQuestion(BingoConfigurationProvider.GetQuestionService(),
                BingoConfigurationProvider.GetErrorPublisher(), BingoConfigurationProvider.GetGameLanguage());
        }
    }
}
