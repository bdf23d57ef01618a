/*
 * Returns from the question screen to the battle view, handing it the previous battle, the
 * category just played and the count of right answers.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation
{
    public class BattleQuestionNavigator
    {
        private readonly Navigator baseNavigator;

        protected BattleQuestionNavigator(){ }

        public BattleQuestionNavigator(Navigator baseNavigator)
        {
            this.baseNavigator = baseNavigator;
        }

        public virtual void NavigateToBattle(BattleGame previousBattle, Category currentCategory, int rightAnswersAmount)
        {
            // The observable is subscribed here and not returned.
            baseNavigator.Navigate<UnityBattleModeView>(UnityBattleModeView.GetBundleFromQuestionGuessed(previousBattle, currentCategory, rightAnswersAmount)).Subscribe();
        }
    }
}
