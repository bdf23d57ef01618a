/*
 * Synchronous flag around showing the battle rules. ShouldShow reads it; RulesShown and Reset
 * change it.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public interface BattleRulesRepository
    {
        bool ShouldShow();
        void RulesShown();
        void Reset();
    }
}
