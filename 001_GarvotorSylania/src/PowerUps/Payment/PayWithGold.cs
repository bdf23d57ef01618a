/*
 * Pays for power-ups with gold and prices each one from the app settings power-up config.
 * CanHandle compares the price with the gold balance and builds a receipt without spending
 * anything. Handle runs that check again and, if it passes, logs the use, subtracts the gold under
 * a concept tied to the game mode, adds the power-up to the used list and records the gold as a
 * consumable.
 */
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.PowerUps.Payment
{
	public class PayWithGold
	{
		private const PaymentFrom PaymentFrom = Inventory.Core.Actions.PaymentFrom.Gold;
		private readonly ConsumablesRepository consumablesRepository;
		private readonly SubstractCurrency substractCurrency;
		private readonly HasEnoughCurrency hasEnoughCurrency;
		private readonly GetCurrency getCurrency;
		private readonly AppSettingsService appSettingsService;
		private readonly PowerUpsUsed powerUpsUsed;
		private readonly Metrics metrics;

		protected PayWithGold()
		{
		}
		
		public PayWithGold(SubstractCurrency substractCurrency, HasEnoughCurrency hasEnoughCurrency, GetCurrency getCurrency, AppSettingsService appSettingsService, PowerUpsUsed powerUpsUsed, ConsumablesRepository consumablesRepository, Metrics metrics) {
			this.consumablesRepository = consumablesRepository;
			this.substractCurrency = substractCurrency;
			this.hasEnoughCurrency = hasEnoughCurrency;
			this.getCurrency = getCurrency;
			this.appSettingsService = appSettingsService;
			this.powerUpsUsed = powerUpsUsed;
			this.metrics = metrics;
		}
		
		public virtual PaymentReceipt CanHandle(PowerUp powerUp) {
			int cost = GetCost(powerUp);
			int balance = getCurrency.Execute(Currency.Gold);
			// The balance on the receipt is read before any subtraction, so the receipt that
			// Handle returns carries the balance from before payment.
			if (HasEnough(cost)) {
				return new PaymentReceipt(PaymentFrom, cost, balance, true);
			}
			// Only the failing path logs this metric, once for each CanHandle call, including the
			// call made inside Handle.
			metrics.NotEnoughGold();
			return new PaymentReceipt(PaymentFrom, cost, balance, false);
		}
		
		public virtual PaymentReceipt Handle(PowerUp powerUp, Category category, GameMode gameMode, string stepType = null) {
			int cost = GetCost(powerUp);
			PaymentReceipt paymentReceipt = CanHandle(powerUp);
			if(paymentReceipt.Failed())
				return paymentReceipt;
			
			metrics.UsePowerUp(powerUp, category, PaymentFrom, gameMode, stepType);
			// Maps the game mode to the concept the subtraction is booked under, for example BINGO
			// to BingoMode.
			var substractedAt = Payment.GetConceptByGameMode(gameMode);
			substractCurrency.Execute(Currency.Gold, cost, SubstractReason.PowerUps, substractedAt);
			powerUpsUsed.Add(powerUp);
			// Runs after the subtraction and the used-list update, so an exception here leaves the
			// gold already spent.
			consumablesRepository.Add(Currency.Gold, cost);
			return paymentReceipt;
		}
		
		public int GetCost (PowerUp powerUp)
		{
			PowerUpsConfig powerUpsConfig = appSettingsService.GetPowerUpConfig();
			return powerUpsConfig.items[powerUp];
		}
		
		private bool HasEnough(int amount) {
			return hasEnoughCurrency.Execute(Currency.Gold, amount);
		}
	}
}
