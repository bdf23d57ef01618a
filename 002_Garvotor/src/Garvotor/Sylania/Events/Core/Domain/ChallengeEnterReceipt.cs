/*
 * Immutable outcome of trying to enter a challenge, created only through Success or Fail. It pairs
 * the result with the event and the amount charged. A failed receipt records a zero amount in the
 * event's retry currency, so GetPrice reports 0 for any failure.
 */
using Garvotor.Sylania.Events.Core.Domain.Mechanics;

namespace Garvotor.Sylania.Events.Core.Domain
{
    public class ChallengeEnterReceipt
    {
        private readonly ChallengeEnterResult result;
        private readonly ActiveEvent activeEvent;
        private readonly CurrencyAmount currencyAmount;

        private ChallengeEnterReceipt(ChallengeEnterResult result, ActiveEvent activeEvent,
            CurrencyAmount currencyAmount)
        {
            this.result = result;
            this.activeEvent = activeEvent;
            this.currencyAmount = currencyAmount;
        }

        public static ChallengeEnterReceipt Success(ActiveEvent activeEvent, CurrencyAmount currencyAmount)
        {
            return new ChallengeEnterReceipt(ChallengeEnterResult.Success, activeEvent, currencyAmount);
        }

        public static ChallengeEnterReceipt Fail(ActiveEvent activeEvent)
        {
            return new ChallengeEnterReceipt(ChallengeEnterResult.Fail, activeEvent, new CurrencyAmount(activeEvent.GetCurrencyPriceToPlay(), 0));
        }

        /// <summary>
        /// Private, so the outcome can only be read through IsSuccessful.
        /// </summary>
        enum ChallengeEnterResult
        {
            Success,
            Fail
        }

        public bool IsSuccessful()
        {
            return result == ChallengeEnterResult.Success;
        }

        public int GetPrice()
        {
            return currencyAmount.Amount;
        }

        public Currency GetCurrency()
        {
            return currencyAmount.Currency;
        }

        /// <summary>
        /// Value assumes the event still has an available challenge; once the showdown is
        /// completed, the Maybe is empty.
        /// </summary>
        public GameTypeConfig GetCurrentGameConfig()
        {
            return activeEvent.GetCurrentMechanicConfig().Value;
        }

        public ActiveEvent GetActiveEvent()
        {
            return activeEvent;
        }
    }
}
