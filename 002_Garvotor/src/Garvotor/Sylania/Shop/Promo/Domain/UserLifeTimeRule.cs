/*
 * Promo rule that passes once the player has been playing for at least the configured number of
 * minutes, measured from the join date to the clock's current UTC time.
 */
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Promo.Domain;
using Garvotor.Sylania.Shop.Promo.Domain.Gateway;

namespace Garvotor.Sylania.Shop.Promo.Domain
{
	public class UserLifeTimeRule : PromoOfferExecutionRule
	{
		private readonly ShopPlayerDetailsGateway shopPlayerDetailsGateway;
		private readonly Clock clock;
		private readonly ShopOfferConfigurationGateway shopOfferConfigurationGateway;

		public UserLifeTimeRule(ShopPlayerDetailsGateway shopPlayerDetailsGateway, Clock clock, 
			ShopOfferConfigurationGateway shopOfferConfigurationGateway
		) {
			this.shopPlayerDetailsGateway = shopPlayerDetailsGateway;
			this.clock = clock;
			this.shopOfferConfigurationGateway = shopOfferConfigurationGateway;
		}

		public bool Evaluate()
		{
			var difference = clock.NowInUTC().Subtract(shopPlayerDetailsGateway.GetPlayerJoinDate());
			// The comparison is inclusive: with a minimum of 30, a player who joined 29.5 minutes
			// ago fails and one who joined exactly 30 minutes ago passes.
			return difference.TotalMinutes >= shopOfferConfigurationGateway.GetMinimumMinutesToShowOffer();
		}
	}
}
