/*
 * Promo rule that passes only for players who joined strictly after the configured date from which
 * the head start pack promo is available.
 */
using System;
using Garvotor.Sylania.Shop.Promo.Domain;
using Garvotor.Sylania.Shop.Promo.Domain.Gateway;

namespace Garvotor.Sylania.Shop.Promo.Domain
{
	public class NewUserSinceDateRule : PromoOfferExecutionRule
	{
		private readonly ShopOfferConfigurationGateway shopOfferConfigurationGateway;
		private readonly ShopPlayerDetailsGateway shopPlayerDetailsGateway;

		public NewUserSinceDateRule(
			ShopOfferConfigurationGateway shopOfferConfigurationGateway,
			ShopPlayerDetailsGateway shopPlayerDetailsGateway
		) {
			this.shopOfferConfigurationGateway = shopOfferConfigurationGateway;
			this.shopPlayerDetailsGateway = shopPlayerDetailsGateway;
		}

		public bool Evaluate()
		{
			DateTime headStarPackPromoIsAvailableSince = shopOfferConfigurationGateway.GetDateWhereHeadStartPackPromoIsAvailable();

			TimeSpan difference = shopPlayerDetailsGateway.GetPlayerJoinDate()
				.Subtract(headStarPackPromoIsAvailableSince);

			// A join one minute after that date gives 1 > 0 and passes; a join at exactly that
			// date gives 0 and fails.
			return difference.TotalMinutes > 0;
		}
	}
}
