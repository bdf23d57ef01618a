/*
 * Drives the piggy bank button. It shows the stored milestone at once, fetches the server state,
 * reconciles the stored milestone and gold with it, animates any gold gained and reports whether
 * the milestone went up. Stored values are read before the request and passed along, so the saves
 * made later do not change the comparisons. A click on the widget opens the main screen with the
 * MANUAL opening way.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain;
using Garvotor.Sylania.PiggyBank.Core.Domain.Action;
using Garvotor.Sylania.PiggyBank.UnityDelivery;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Presentation
{
    internal class PiggyBankButtonPresenter
    {
        private readonly PiggyBankService piggyBankService;
        private readonly RetrievePiggyBank retrievePiggyBank;
        private readonly PiggyBankLogger piggyBankLogger;
        private readonly PiggyBankButtonWidget widget;
        private readonly PiggyBankNavigator navigator;

        internal PiggyBankButtonPresenter(PiggyBankButtonWidget widget,
                                          PiggyBankNavigator navigator,
                                          RetrievePiggyBank retrievePiggyBank,
                                          PiggyBankService piggyBankService,
                                          PiggyBankLogger piggyBankLogger
        )
        {
            this.widget = widget;
            this.navigator = navigator;
            this.retrievePiggyBank = retrievePiggyBank;
            this.piggyBankService = piggyBankService;
            this.piggyBankLogger = piggyBankLogger;
            widget.OnClick().Subscribe(_ =>
            {
                GoToMainScreen(OpeningWay.MANUAL);
            });
        }

        internal void GoToMainScreen(OpeningWay openingWay)
        {
            navigator.GoToMainScreen(openingWay);
        }

        internal IObservable<bool> Present()
        {
            // Read before any save in this chain so that the comparisons below use the values
            // stored by the previous run.
            var lastMilestone = piggyBankService.GetMilestone();
            var lastGold = piggyBankService.GetGold();
            
            SetInitialState(lastMilestone);
            
            return RetrievePiggy()
                .Do(piggy => InitializeMilestone(piggy, lastMilestone))
                .SelectMany(piggy => UpdatePiggy(piggy, lastMilestone, lastGold));
        }

        /// <summary>
        /// Saves the server milestone when none is stored or when the stored one is higher, and
        /// leaves a lower stored one as it was. For example, stored 2 with server 1 saves 1, while
        /// stored 1 with server 2 saves nothing.
        /// </summary>
        private void InitializeMilestone(PiggyBankState piggy, Maybe<int> lastMilestone)
        {
            lastMilestone.Do(currentMilestone =>
                {
                    UpdateMilestoneOnDowngrade(piggy, currentMilestone);
                })
                .DoWhenAbsent(() =>
                {
                    SaveMilestone(piggy);
                });
        }
        
        private void UpdateMilestoneOnDowngrade(PiggyBankState piggy, int currentMilestone)
        {
            if (currentMilestone > piggy.GetMilestone())
            {
                SaveMilestone(piggy);
            }
        }

        private void SaveMilestone(PiggyBankState piggy)
        {
            piggyBankService.SaveMilestone(piggy.GetMilestone());
        }
        
        /// <summary>
        /// Every path saves the server reward. A stored value that differs reaches Do, while an
        /// equal or absent one leaves the Where result empty and reaches DoWhenAbsent.
        /// </summary>
        private void SaveGold(PiggyBankState piggy, Maybe<int> lastGold)
        {
            lastGold.Where(gold => piggy.GetGoldReward() != gold)
                .Do(gold => { piggyBankService.SaveGold(piggy.GetGoldReward()); })
                .DoWhenAbsent(() => { piggyBankService.SaveGold(piggy.GetGoldReward()); });
        }

        /// <summary>
        /// With no stored milestone the widget stays as it is until the server state arrives. The
        /// value 3 is the same one IsFullCapacity checks.
        /// </summary>
        private void SetInitialState(Maybe<int> lastMilestone)
        {
            lastMilestone.Do(milestone =>
            {
                widget.SetMilestone(milestone);
                widget.SetHighligt(milestone == 3);
            });
        }

        private IObservable<PiggyBankState> RetrievePiggy()
        {
            return retrievePiggyBank.Execute();
        }

        /// <summary>
        /// Earned gold is logged and animated, or a single Unit stands in when nothing was earned.
        /// The milestone status is then computed, and the new reward is saved after it.
        /// </summary>
        private IObservable<bool> UpdatePiggy(PiggyBankState piggy, Maybe<int> lastMilestone, Maybe<int> lastGold)
        {
            widget.SetMilestone(piggy.GetMilestone());
            widget.SetHighligt(piggy.IsFullCapacity());
            return
                EarnedGold(piggy, lastGold).Do(goldEarned => { LogPiggyFilled(piggy, goldEarned); })
                    .Select(AnimateGold)
                    .OrElse(Observable.ReturnUnit())
                    .Select(_ => GetStatus(piggy, lastMilestone))
                    .Do(_ => SaveGold(piggy, lastGold));
        }
        
        private void LogPiggyFilled(PiggyBankState piggy, int goldEarned)
        {
            piggyBankLogger.LogPiggyFilledEvent(piggy, goldEarned);
        }

        /// <summary>
        /// True only if a milestone was stored and the server's is higher, for example 1 to 2. With
        /// nothing stored the result is false.
        /// </summary>
        private bool GetStatus(PiggyBankState newPiggy, Maybe<int> lastMilestone)
        {
            return lastMilestone.Select(milestone => milestone < newPiggy.GetMilestone()).OrElse(false);
        }

        /// <summary>
        /// Empty when no gold is stored or the reward did not rise. For example, stored 120 with
        /// server 150 gives 30, while server 100 gives nothing.
        /// </summary>
        private Maybe<int> EarnedGold(PiggyBankState newPiggy, Maybe<int> lastGold)
        {
            return lastGold.Select(gold =>
            {
                return newPiggy.GetGoldReward() - gold;
            }).Where(earnedGold => earnedGold > 0);
        }

        private IObservable<Unit> AnimateGold(int goldEarned)
        {
            return widget.AnimateGold(goldEarned);
        }
    }
}
