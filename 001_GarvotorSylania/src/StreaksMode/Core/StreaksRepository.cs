/*
 * Contract for querying, marking and resetting the rules-modal display state.
 */
namespace Garvotor.Sylania.StreaksMode.Core
{
    public interface StreaksRepository
    {
        bool ShouldShowModal();

        void RulesModalShown();

        void Reset();
    }
}
