/*
 * Holds the finished battle, the next category and the right-answer count until the battle view's
 * Show applies the bundle. It then hands all three to PrepareFromQuestionGuessed, which re-raises
 * them unchanged as the QuestionGuessed event.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
	public class BattleQuestionGuessedBundle : ViewBundle<UnityBattleModeView> {
	    private readonly BattleGame previousBattle;
	    private readonly Category currentCategory;
	    private readonly int rightAnswersAmount;
               
	    public BattleQuestionGuessedBundle(BattleGame previousBattle, Category currentCategory, int rightAnswersAmount)
	    {
	        this.previousBattle = previousBattle;
	        this.currentCategory = currentCategory;
	        this.rightAnswersAmount = rightAnswersAmount;
	    }
               
	    public void Apply(UnityBattleModeView view)
	    {
	        view.PrepareFromQuestionGuessed(previousBattle, currentCategory, rightAnswersAmount);
	    }
	}
}
