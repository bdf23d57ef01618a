/*
 * Wraps the gold refill for lives. It reads the refill cost from app settings, checks the player's
 * gold against that cost, and forwards the purchase to the PayToRefillLives action together with
 * the location being charged.
 */
using System;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using UniRx;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;

namespace Garvotor.Sylania.Inventory.Presentation
{
    public class PayToRefillLivesPresenterService
    {
        private readonly AppSettingsService appSettingsService;
        private readonly Func<Currency, int, bool> hasEnoughCurrency;
        private readonly Func<SubstractedAt, IObservable<Unit>> payToRefillLives;
        
        protected PayToRefillLivesPresenterService()
        {
        }

        public PayToRefillLivesPresenterService(AppSettingsService appSettingsService, HasEnoughCurrency hasEnoughCurrency, PayToRefillLives payToRefillLives)
        {
            this.appSettingsService = appSettingsService;
            this.hasEnoughCurrency = hasEnoughCurrency.Execute;
            this.payToRefillLives = payToRefillLives.Execute;
        }

        public virtual bool CanPayToRefill()
        {
            // For example, with a configured cost of 50 this asks whether the player has enough
            // gold for 50.
            var canPayToRefill = hasEnoughCurrency(Currency.Gold, GoldCostToRefillLives());
            return canPayToRefill;
        }
        
        public virtual IObservable<Unit> PayToRefillLives(SubstractedAt location)
        {
            return payToRefillLives(location);
        }

        public virtual int GoldCostToRefillLives()
        {
            // Read from settings on every call, so a changed setting shows up in both the
            // displayed price and the affordability check.
            return appSettingsService.Get().PayToRefillLives.Cost;
        }
    }
}
