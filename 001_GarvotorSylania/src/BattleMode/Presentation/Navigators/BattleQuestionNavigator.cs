/*
 * Returns the player to the battle screen after a question, building the bundle from the previous
 * battle, the category and the right-answer count, and subscribes at once without keeping the
 * subscription.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.BattleMode.Presentation.Navigators
{
	public class BattleQuestionNavigator
	{
		private readonly Navigator baseNavigator;

		/// <summary>
		/// Leaves baseNavigator null, so only subclasses overriding NavigateToBattle can use it.
		/// </summary>
		protected BattleQuestionNavigator() : base()
        {

        }

		public BattleQuestionNavigator(Navigator baseNavigator)
		{
			this.baseNavigator = baseNavigator;
		}

		public virtual void NavigateToBattle(BattleGame previousBattle, Category currentCategory, int rightAnswersAmount)
		{
			 baseNavigator.Navigate(UnityBattleModeView.GetBundleFromQuestionGuessed(previousBattle, currentCategory, rightAnswersAmount)).Subscribe();
		}
	}
}
