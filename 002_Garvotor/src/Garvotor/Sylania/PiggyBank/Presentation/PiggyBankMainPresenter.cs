/*
 * Drives the piggy bank main screen. Present fetches the piggy bank state and runs one Rx chain
 * over it: fill the view, wire the open, back and claim buttons, and log the navigation. It then
 * plays an intro or upgrade animation, saves the new milestone and gold, opens the rules on a
 * first visit, and finally shows the price. PiggyBankService is read before the chain and written
 * after the animation, so the animation choice compares against the milestone saved earlier. The
 * rules button is wired in the constructor, apart from Present, and Dispose ends the subscriptions
 * held by the disposer.
 */
using System;
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Action;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;
using Garvotor.Utilities.Rx;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;

namespace Garvotor.Sylania.PiggyBank.Presentation
{
    internal class PiggyBankMainPresenter
    {
        /// <summary>
        /// Holds the Present chain, the button subscriptions and each open-piggy subscription, so
        /// Dispose ends them together.
        /// </summary>
        private readonly Disposer disposer = new Disposer();
        private readonly PiggyBankMainView view;
        private readonly PiggyBankLogger logger;
        private readonly OpenPiggyBank openPiggy;
        private readonly PiggyBankNavigator navigator;
        private readonly RetrievePiggyBank piggyBankRetriever;
        private readonly RetrievePiggyBankPrice retrievePrice;
        private readonly AddGoldToInventory addGoldToInventory;
        private readonly GetGoldFromInventory getGoldFromInventory;
        private readonly PiggyBankRulesWereShown piggyBankRulesWereShown;
        private readonly PiggyBankRulesMarkShown piggyBankRulesMarkShown;
        private readonly PiggyBankService piggyBankService;

        internal PiggyBankMainPresenter(PiggyBankMainView view, PiggyBankNavigator navigator,
            RetrievePiggyBank piggyBankRetriever, RetrievePiggyBankPrice retrievePrice, OpenPiggyBank openPiggy,
            GetGoldFromInventory getGoldFromInventory, AddGoldToInventory addGoldToInventory,
            PiggyBankRulesWereShown piggyBankRulesWereShown, PiggyBankRulesMarkShown piggyBankRulesMarkShown,
            PiggyBankService piggyBankService, PiggyBankLogger logger)
        {
            this.piggyBankRulesWereShown = piggyBankRulesWereShown;
            this.piggyBankRulesMarkShown = piggyBankRulesMarkShown;
            this.piggyBankService = piggyBankService;
            this.getGoldFromInventory = getGoldFromInventory;
            this.piggyBankRetriever = piggyBankRetriever;
            this.addGoldToInventory = addGoldToInventory;
            this.retrievePrice = retrievePrice;
            this.navigator = navigator;
            this.openPiggy = openPiggy;
            this.logger = logger;
            this.view = view;
            // A manual open never marks the rules as shown; only the automatic first-time open in
            // OpenRules does that.
            view.OnRulesClick().Subscribe(_ => { OpenRules(OpeningWay.MANUAL); });
        }


        internal void Present(OpeningWay openingWay)
        {
            // Read before the chain starts, so it holds the milestone saved on an earlier visit;
            // UpdateLastPiggy overwrites it later in this same chain.
            var lastMilestone = piggyBankService.GetMilestone();

            // Each step runs for every state emitted. SelectMany holds the later steps until the
            // animation observable emits, and Select(_ => piggy) passes the state on. Saving, the
            // first-time rules and the price loading therefore happen only after the animation.
            piggyBankRetriever
                .Execute()
                .Do(LoadScreenInfo)
                .Do(BindButtons)
                .Do(piggy => { LogNavigationEvent(piggy, openingWay); })
                .SelectMany(piggy => { return ShowIntroAnimation(piggy, lastMilestone).Select(_ => piggy); })
                .Do(UpdateLastPiggy)
                .Do(_ => { OpenRulesOnFirstTime(); })
                .SelectMany(piggy => { return LoadPrice(piggy); })
                .Subscribe()
                .AddTo(disposer);
        }

        /// <summary>
        /// Stores this visit's milestone and gold reward so the next Present compares against them.
        /// </summary>
        private void UpdateLastPiggy(PiggyBankState piggy)
        {
            piggyBankService.SaveMilestone(piggy.GetMilestone());
            piggyBankService.SaveGold(piggy.GetGoldReward());
        }

        private void LoadScreenInfo(PiggyBankState piggy)
        {
            // The price is set only at the end of the chain through LoadPrice, so the view starts
            // in its loading state.
            view.LoadingPrice();
            view.SetInventoryGold(CurrentGold());
            view.SetGoldReward(piggy.GetGoldReward());
            view.SetGoldCapacity(piggy.GetGoldCapacity());
            view.SetBarProgress(piggy.GetProgressPercent());
            view.ShowFullCapacitySubtitle(piggy.IsFullCapacity());
        }

        private void BindButtons(PiggyBankState piggy)
        {
            view.OnOpenClick().Subscribe(_ => { OpenPiggy(piggy); }).AddTo(disposer);
            view.OnBackClick().Subscribe(_ => { NavigateBack(); }).AddTo(disposer);
            // Inventory gold is read when claim is clicked, not when the buttons were bound.
            view.OnClaimClick().Subscribe(_ => { GrantReward(CurrentGold(), piggy.GetGoldReward()); }).AddTo(disposer);
        }

        private void LogNavigationEvent(PiggyBankState piggyBank, OpeningWay openingWay)
        {
            logger.LogMainNavigationEvent(piggyBank, openingWay);
        }

        /// <summary>
        /// Stored 1 and new 2 plays the upgrade animation. Stored 2 and new 2, a stored 3, or no
        /// stored value at all falls through OrElse to the intro animation.
        /// </summary>
        private IObservable<Unit> ShowIntroAnimation(PiggyBankState piggy, Maybe<int> currentMilestone)
        {
            return currentMilestone.Where(milestone => milestone < piggy.GetMilestone())
                .Select(_ => view.ShowUpgradeAnimation(piggy.GetMilestone()))
                .OrElse(() => view.ShowIntroAnimation(piggy.GetMilestone()));
        }
        
        private void OpenRulesOnFirstTime()
        {
            if (RulesWhereNotShown())
            {
                OpenRules(OpeningWay.AUTOMATICALLY);
            }
        }

        private IObservable<string> LoadPrice(PiggyBankState piggy)
        {
            // Each price the action emits is pushed to the view as it passes.
            return retrievePrice.Execute(piggy.GetProductId()).Do(view.SetPrice);
        }

        private int CurrentGold()
        {
            return getGoldFromInventory.Execute();
        }

        private void OpenPiggy(PiggyBankState piggy)
        {
            // Only a true result plays the open animation and then adds the reward to inventory; a
            // false result does nothing.
            openPiggy.Execute(piggy)
                .Where(success => success)
                .Do(_ => { OpenPiggyAnimation(); })
                .Do(_ => { AddGold(piggy); })
                .Subscribe()
                .AddTo(disposer);
        }

        private void GrantReward(int inventoryGold, int piggyBankGoldReward)
        {
            // With 500 in inventory and a reward of 200, this gives 300, and the animation
            // receives 300 and 500.
            var newInventoryGold = inventoryGold - piggyBankGoldReward;
            // NavigateBack runs only once the animation observable emits.
            view.GrantRewardAnimation(newInventoryGold, inventoryGold).Do(_ => { NavigateBack(); })
                .Subscribe();
        }

        private void OpenPiggyAnimation()
        {
            view.OpenPiggyAnimation();
        }

        private bool RulesWhereNotShown()
        {
            return !piggyBankRulesWereShown.Execute();
        }

        private void AddGold(PiggyBankState piggy)
        {
            addGoldToInventory.Execute(piggy.GetGoldReward());
        }

        private void NavigateBack()
        {
            navigator.OnExit();
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
               
        private void OpenRules(OpeningWay openingWay)
        {
            // Only the automatic open records the rules as shown, which is what stops
            // OpenRulesOnFirstTime from firing on later visits.
            if (openingWay == OpeningWay.AUTOMATICALLY)
            {
                piggyBankRulesMarkShown.Execute();
            }
            navigator.OpenRules();
            logger.LogRulesNavigationEvent(openingWay);
        }
    }
}
