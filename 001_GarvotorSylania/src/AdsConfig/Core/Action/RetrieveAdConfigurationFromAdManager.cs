/*
 * Turns the ad manager's remote configuration into a framework Config. Execute maps each value the
 * gateway emits, and every space becomes a Placement. Mediators, and the banner layout for banner
 * spaces, come from the locally stored configuration in AdConfigurationRepository. Server names
 * are normalised so that ironsource becomes iron_source.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Ads.Framework;
using Garvotor.Ads.Providers;
using Garvotor.Sylania.AdsConfig.Core.Domain;
using Garvotor.Sylania.AdsConfig.Core.Gateway;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    public class RetrieveAdConfigurationFromAdManager : RetrieveAdConfiguration
    {
        private readonly AdManagerConfigurationGateway adManagerConfigurationGateway;
        private readonly AdConfigurationRepository adConfigurationRepository;

        public RetrieveAdConfigurationFromAdManager(AdManagerConfigurationGateway adManagerConfigurationGateway,
                                                    AdConfigurationRepository adConfigurationRepository)
        {
            this.adManagerConfigurationGateway = adManagerConfigurationGateway;
            this.adConfigurationRepository = adConfigurationRepository;
        }

        public IObservable<Config> Execute()
        {
            // Mapping runs for each emitted configuration, and each run reads the local repository
            // again.
            return adManagerConfigurationGateway.GetConfiguration().Select(CreateConfig);
        }

        private Config CreateConfig(AdManagerConfiguration adManagerConfiguration)
        {
            var placements = GetPlacements(adManagerConfiguration);
            var mediators = GetMediators();
            return new Config(placements, mediators);
        }

        private IEnumerable<Mediator> GetMediators()
        {
            return adConfigurationRepository.GetConfiguration().Mediators;
        }

        private IEnumerable<Placement> GetPlacements(AdManagerConfiguration adManagerConfiguration)
        {
            // ToList builds all placements at once, so the repository reads for banners happen
            // while the Config is created, not when placements are enumerated later.
            return adManagerConfiguration.Spaces.Select(CreatePlacement).ToList();
        }

        private Placement CreatePlacement(AdManagerSpace space)
        {
            // Only the exact type banner takes the local lookup. Every other space gets the fixed
            // bottom, standard-size layout.
            return IsABanner(space) ?
                CreatePlacementFromBanner(space) :
                CreatePlacementFromNotABanner(space);
        }

        private static bool IsABanner(AdManagerSpace space)
        {
            return space.Type == "banner";
        }

        private static Placement CreatePlacementFromNotABanner(AdManagerSpace space)
        {
            var name = space.Name;
            var format = FromSpaceType(space.Type);
            var id = space.Id;
            var spaceServer = FromSpaceServer(space.Server);

            // Non-banner spaces always get position Bottom and size Banner, and their fifth
            // argument is null, as it is for banners.
            return new Placement(name, format, id, spaceServer, null, BannerPosition.Bottom, BannerSize.Banner);
        }

        private Placement CreatePlacementFromBanner(AdManagerSpace space)
        {
            var config = adConfigurationRepository.GetConfiguration();
            // Placements are matched by Id against the local ones, and if several share the id the
            // first wins. Example: a remote banner with id b1 and a local placement b1 at the top
            // keeps the top position and the local size. With no local b1 it falls back to Bottom
            // and Banner.
            var bannerPlacement = config.Placements.FirstMaybe(placement => placement.Id == space.Id);

            var name = space.Name;
            var format = FromSpaceType(space.Type);
            var id = space.Id;
            var spaceServer = FromSpaceServer(space.Server);

            var bannerPosition = bannerPlacement.Select(placement => placement.BannerPosition).OrElse(BannerPosition.Bottom);
            var bannerSize = bannerPlacement.Select(placement => placement.BannerSize).OrElse(BannerSize.Banner);

            return new Placement(name, format, id, spaceServer, null, bannerPosition, bannerSize);
        }

        private static string FromSpaceServer(string spaceServer)
        {
            // Only the exact value ironsource is renamed. Any other server string, null included,
            // passes through as it is.
            return spaceServer == "ironsource" ? "iron_source" : spaceServer;
        }

        private static Format FromSpaceType(string spaceType)
        {
            // Matching is exact and case-sensitive, so Banner with a capital letter is treated as
            // unknown.
            if (spaceType == "banner")
            {
                return Format.Banner;
            }
            if (spaceType == "interstitial")
            {
                return Format.Interstitial;
            }
            if (spaceType == "rewarded")
            {
                return Format.RewardedVideo;
            }
            // An unknown space type falls back to Banner, yet IsABanner is false for it, so it
            // gets the default banner layout.
            return Format.Banner;
        }
    }
}
