/*
 * Holds the client's inventory in memory: an amount per currency, the consumable passes, the
 * feature flags and the time of the last sync. Sync actions write server data in, and gameplay
 * code reads, adds and subtracts. Add, Subtract, AddPass and the Features and Passes setters push
 * a Unit through one subject that OnInventoryChange exposes. Set for a currency and SetLastUpdated
 * stay silent, so their callers notify themselves. Amounts may never be negative: storing, adding
 * or subtracting a negative value throws NegativeCurrencyException.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;
using static Facebook.Unity.Utilities;
using Currency = Garvotor.Sylania.Inventory.Core.Domain.Currency;
using Features = Garvotor.Sylania.Inventory.Core.Actions.Messages.Features;

namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public class InventoryService
    {
        private readonly Clock clock;
        private const int Zero = 0;

        private Features features;
        private Passes passes;
        private DateTime lastUpdated;
        /// <summary>
        /// A plain Subject keeps no history, so a subscriber receives only the changes that happen
        /// after it subscribes.
        /// </summary>
        private readonly ISubject<Unit> eventEmitter = new UniRx.Subject<Unit>();

        private readonly Garvotor.Collections.Map<Currency,
            Actions.Messages.InventoryCurrency> currencies;

        protected InventoryService()
        {
        }

        public InventoryService(Clock clock)
        {
            this.clock = clock;
            currencies = Garvotor.Collections.Map
                .Empty<Currency, Actions.Messages.InventoryCurrency>();
            passes = new Passes(new System.Collections.Generic.List<ConsumablePass>());
            lastUpdated = DateTime.Now;
        }

        /// <summary>
        /// Replaces the stored entry as it is given, without notifying. SynchronizeInventory sends
        /// one NotifyUpdate when its stream completes.
        /// </summary>
        public virtual void Set(Currency currency, Actions.Messages.InventoryCurrency inventoryCurrency)
        {
            ThrowIfNegative(inventoryCurrency.Amount);
            currencies[currency] = inventoryCurrency;
        }

        public virtual void SetLastUpdated(DateTime lastUpdated)
        {
            this.lastUpdated = lastUpdated.ToMaybe().OrElse(DateTime.Now);
        }

        public void NotifyUpdate()
        {
            eventEmitter.OnNext(Unit.Default);
        }

        /// <summary>
        /// A currency that has never been set reads as 0, so Add and HasEnough work before the
        /// first sync.
        /// </summary>
        public virtual int Get(Currency currency)
        {
            return currencies.Get(currency)
                .Select(existentCurrency => existentCurrency.Amount)
                .OrElse(Zero);
        }

        public virtual IObservable<Unit> OnInventoryChange()
        {
            return eventEmitter;
        }

        /// <summary>
        /// Infinite lives pass any lives check. Otherwise the check is the stored amount against
        /// the request: with 3 bombs, 3 passes and 4 fails.
        /// </summary>
        public virtual bool HasEnough(Currency currency, int amount)
        {
            if (currency == Currency.Lives && HasInfiniteLives())
            {
                return true;
            }

            return Get(currency) >= amount;
        }

        /// <summary>
        /// Matches on currency only and does not compute the remaining time. A stale pass still
        /// counts here until GetPass removes it.
        /// </summary>
        public virtual bool HasAvailablePass(Currency currency)
        {
            return passes.consumables
                .Any(consumablePass => consumablePass.Consumable == currency);
        }

        /// <summary>
        /// Returns a copy of the pass whose remaining millis are measured from now. A pass that has
        /// run out is removed from the list, without notifying, and reported as Nothing.
        /// </summary>
        public virtual Maybe<ConsumablePass> GetPass(Currency currency)
        {
            var pass = passes.consumables
                .FirstMaybe(consumablePass => consumablePass.Consumable == currency);

            if (!pass.HasValue) return pass;

            var remainingMillis = GetConsumablePassRemainingTime(pass.Value);

            if (remainingMillis <= 0)
            {
                ExpireConsumablePass(pass);
                return Maybe<ConsumablePass>.Nothing;
            }

            return pass.Select(availablePass =>
                new ConsumablePass(availablePass.Consumable, remainingMillis));
        }

        private void ExpireConsumablePass(Maybe<ConsumablePass> pass)
        {
            passes.consumables.Remove(pass.Value);
        }

        /// <summary>
        /// Expiry is lastUpdated plus the pass's stored remaining time, and the result is expiry
        /// minus now, in milliseconds. Example: stored 60000 ms with a sync at T gives 40000 at
        /// T+20s, and -10000 at T+70s, which GetPass treats as expired.
        /// </summary>
        private long GetConsumablePassRemainingTime(ConsumablePass availablePass)
        {
            var lastUpdatedUtc = GetLastUpdated();
            var remainingSeconds = TimeSpan.FromMilliseconds(availablePass.RemainingMillisToExpire).TotalSeconds;
            var expirationTotalSeconds = TotalSeconds(lastUpdatedUtc) + remainingSeconds;
            var expiredBy = expirationTotalSeconds - TotalSeconds(clock.NowInUTC());
            var remainingMilliseconds = (long) TimeSpan.FromSeconds(expiredBy).TotalMilliseconds;
            return remainingMilliseconds;
        }

        public virtual bool HasInfiniteLives()
        {
            return GetLivesInventoryCurrency().Infinite;
        }

        public virtual int GetLivesLimit()
        {
            return GetLivesInventoryCurrency().Limit;
        }

        public virtual void Set(Features features)
        {
            this.features = features;
            NotifyUpdate();
        }

        /// <summary>
        /// A null Passes becomes an empty list, so the pass lookups never iterate null.
        /// </summary>
        public virtual void Set(Passes passes)
        {
            this.passes = passes
                .ToMaybe()
                .OrElse(new Passes(new System.Collections.Generic.List<ConsumablePass>()));
            NotifyUpdate();
        }

        public virtual Features GetFeatures()
        {
            return features;
        }

        /// <summary>
        /// Example: with 10 gold, adding 5 stores 15 through Update, which rebuilds the entry and
        /// notifies listeners.
        /// </summary>
        public virtual void Add(Currency currency, int amount)
        {
            ThrowIfNegative(amount);
            Update(currency, Get(currency) + amount);
        }

        /// <summary>
        /// Infinite lives make spending a life a no-op. Otherwise, with 1 life, subtracting 2 gives
        /// -1 and throws NotEnoughCurrencyException, leaving the stored amount unchanged.
        /// </summary>
        public virtual void Subtract(Currency currency, int amount)
        {
            if (currency == Currency.Lives && HasInfiniteLives())
            {
                return;
            }

            ThrowIfNegative(amount);
            var actualAmount = Get(currency);
            var newAmount = actualAmount - amount;
            if (newAmount < 0)
            {
                throw new NotEnoughCurrencyException(currency);
            }

            Update(currency, newAmount);
        }

        /// <summary>
        /// Rebuilds the same kind of entry that SynchronizeInventory stores, so lives keep their
        /// limit and infinite flag after Add or Subtract, and the casts in the two typed getters
        /// below still match.
        /// </summary>
        private Actions.Messages.InventoryCurrency MapTo(Currency currency, int newAmount)
        {
            switch (currency)
            {
                case Currency.Lives:
                    var livesInventoryCurrency = GetLivesInventoryCurrency();
                    return new LivesInventoryCurrency(newAmount, livesInventoryCurrency.Limit,
                        livesInventoryCurrency.Infinite);
                case Currency.Bombs:
                case Currency.Skips:
                case Currency.DoubleGuesses:
                case Currency.ExtraTimes:
                    return new PowerUpsInventoryCurrency(newAmount);

                default:
                    return new DefaultInventoryCurrency(newAmount);
            }
        }

        private void Update(Currency currency, int amount)
        {
            ThrowIfNegative(amount);
            currencies[currency] = MapTo(currency, amount);
            NotifyUpdate();
        }

        private static void ThrowIfNegative(int amount)
        {
            if (amount < 0) throw new NegativeCurrencyException();
        }

        /// <summary>
        /// Before lives are synced this yields amount 0, limit 0 and not infinite, so
        /// HasInfiniteLives is false and GetLivesLimit is 0.
        /// </summary>
        private Actions.Messages.LivesInventoryCurrency
            GetLivesInventoryCurrency()
        {
            return (Actions.Messages.LivesInventoryCurrency) currencies.Get(Currency.Lives).OrElse(
                new Actions.Messages.LivesInventoryCurrency(Zero, Zero, false));
        }

        public virtual PowerUpsInventoryCurrency GetPowerUpInventoryCurrency(Currency currency)
        {
            return (PowerUpsInventoryCurrency) currencies.Get(currency).OrElse(new PowerUpsInventoryCurrency(Zero));
        }

        /// <summary>
        /// The new pass's remaining time is counted from the current lastUpdated stamp, not from
        /// now, because GetPass measures every pass against that stamp.
        /// </summary>
        public virtual void AddPass(Currency currency, int remainingMillisToExpire)
        {
            passes.consumables.Add(new ConsumablePass(currency, remainingMillisToExpire));
            NotifyUpdate();
        }

        public virtual DateTime GetLastUpdated()
        {
            return lastUpdated;
        }
    }
}
