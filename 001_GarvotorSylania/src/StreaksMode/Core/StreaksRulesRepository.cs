/*
 * Tells whether the streaks rules modal should show, records that it was shown and resets that
 * state.
 */
namespace Garvotor.Sylania.StreaksMode.Core
{
    public interface StreaksRulesRepository
    {
        bool ShouldShowModal();
        void RulesModalShown();
        void Reset();
    }
}
