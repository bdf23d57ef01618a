/*
 * Main piggy bank screen contract: setters push price, gold and progress values in, observables
 * report back, rules, open and claim clicks, and animation methods return observables so callers
 * can chain work after them.
 */
using UniRx;

namespace Garvotor.Sylania.PiggyBank.UnityDelivery
{
    internal interface PiggyBankMainView
    {
        void LoadingPrice();
        void SetPrice(string value);
        void SetGoldReward(int value);
        void SetGoldCapacity(int value);
        void SetInventoryGold(int value);
        void SetBarProgress(int value);

        void OpenPiggyAnimation();
        void ShowFullCapacitySubtitle(bool value);

        IObservable<Unit> OnBackClick();
        IObservable<Unit> OnRulesClick();
        IObservable<Unit> OnOpenClick();
        IObservable<Unit> OnClaimClick();

        /// <summary>
        /// Animates the gold count between two values, for example from 100 to 250.
        /// </summary>
        IObservable<Unit> GrantRewardAnimation(int fromGold, int toGold);
        IObservable<Unit> ShowUpgradeAnimation(int milestone);
        IObservable<Unit> ShowIntroAnimation(int milestone);
    }
}
