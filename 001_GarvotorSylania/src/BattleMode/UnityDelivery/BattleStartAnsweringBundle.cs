/*
 * Captures the game, its progress and the category at construction. When applied to a question
 * view, it forwards them to PrepareToStartAnswering, which raises OnStartAnswering with the same
 * three values.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery
{
	public class BattleStartAnsweringBundle : ViewBundle<UnityBattleQuestionView> {
        private readonly BattleGame game;
        private readonly BattleProgress battleProgress;
        private readonly Category category;

        public BattleStartAnsweringBundle(BattleGame game, BattleProgress battleProgress, Category category)
        {
            this.game = game;
            this.battleProgress = battleProgress;
            this.category = category;
        }
		
        public void Apply(UnityBattleQuestionView view)
        {
            view.PrepareToStartAnswering(game, battleProgress, category);
        }
    }
}
