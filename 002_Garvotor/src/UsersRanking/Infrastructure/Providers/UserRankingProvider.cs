/*
 * Builds and caches ranking objects in Provider, each under a key made of a fixed prefix, an
 * underscore and the caller's ranking key, e.g. "getGlobalRanking_weekly" for key "weekly". A
 * service must be registered with SetGlobalRankingService or SetLocalRankingService before the
 * matching action is first requested. The action captures the service when it is created and is
 * reused afterwards.
 */
using Garvotor.I18n;
using Functional.Maybe;
using UsersRanking.Infrastructure.Countries;
using UsersRanking.Infrastructure.Services;
using UsersRanking.Core.Actions;
using System;

namespace UsersRanking.Infrastructure.Providers
{
    public static class UserRankingProvider
    {
        private const string GetGlobalRankingKey = "getGlobalRanking";
        private const string GetLocalRankingKey = "getLocalRanking";
        private const string GlobalRankingServiceKey = "globalRankingService";
        private const string LocalRankingServiceKey = "localRankingService";
        private const string EmptyScreenResourceKey = "emptyScreenResource";

        public static GetUsersRankingItems ProvideGetGlobalRanking(string rankingKey)
        {
            // If no global service was registered for this key, the action is built with a null
            // service.
            return Provider.GetOrInstanciate<GetUsersRankingItems>(() => new GetUsersRankingItems(ProvideGlobalRankingService(rankingKey)), GetGlobalRankingKey + "_" + rankingKey);
        }

        public static Maybe<GetUsersRankingItems> ProvideGetLocalRanking(string rankingKey)
        {
            // Returns Nothing when no local service is registered for this key, and in that case
            // creates no action.
            return ProvideLocalRankingService(rankingKey)
                .Select(rankingService =>
                    Provider.GetOrInstanciate<GetUsersRankingItems>(() => new GetUsersRankingItems(rankingService), GetLocalRankingKey + "_" + rankingKey));
        }

        public static void SetEmptyScreenResource(Func<string> getEmptyScreenResource, string rankingKey)
        {
            Provider.Set<Func<string>>(getEmptyScreenResource, EmptyScreenResourceKey + "_" + rankingKey);
        }

        public static Func<string> ProvideEmptyScreenResource(string rankingKey)
        {
            // Returns null until SetEmptyScreenResource has stored a function for this key.
            return Provider.Get<Func<string>>(EmptyScreenResourceKey + "_" + rankingKey);
        }

        public static void SetGlobalRankingService(RankingService rankingService, string rankingKey)
        {
            Provider.Set<RankingService>(rankingService, GlobalRankingServiceKey + "_" + rankingKey);
        }

        public static void SetLocalRankingService(RankingService rankingService, string rankingKey)
        {
            Provider.Set<RankingService>(rankingService, LocalRankingServiceKey + "_" + rankingKey);
        }

        private static RankingService ProvideGlobalRankingService(string rankingKey)
        {
            return Provider.Get<RankingService>(GlobalRankingServiceKey + "_" + rankingKey);
        }

        private static Maybe<RankingService> ProvideLocalRankingService(string rankingKey)
        {
            return Provider.Get<RankingService>(LocalRankingServiceKey + "_" + rankingKey).ToMaybe();
        }

        public static I18nTexts ProvideI18nTexts()
        {
            // Comes from the I18N singleton, not from Provider.
            return I18N.GetInstance().i18nTexts;
        }

        public static CountryService ProvideCountryService()
        {
            // Registered under CountryService's full type name, so one
            // LocalizedResourcesCountryService is shared unless another object was set under that
            // name first.
            return Provider.GetOrInstanciate<CountryService>(ProvideLocalizedResourcesCountryService);
        }

        private static CountryService ProvideLocalizedResourcesCountryService()
        {
            return new LocalizedResourcesCountryService();
        }
    }
}
