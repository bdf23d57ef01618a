/*
 * Carries a battle game and a category to a UnityBattleCategoryModal: the constructor captures
 * both, and Apply passes them unchanged to the view's Prepare, so the same pair reaches every view
 * it is applied to.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.BattleMode.UnityDelivery.BattleCategory
{
    public class BattleCategoryModalBundle : ViewBundle<UnityBattleCategoryModal>
    {
        private readonly BattleGame battleGame;
        private readonly Category category;

        public BattleCategoryModalBundle(BattleGame battleGame, Category category)
        {
            this.battleGame = battleGame;
            this.category = category;
        }

        public void Apply(UnityBattleCategoryModal view)
        {
            view.Prepare(battleGame, category);
        }
    }
}
