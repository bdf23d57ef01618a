/*
 * Counts another-chance uses: read the count, record one use, or reset it.
 */
namespace Garvotor.Sylania.Shared.Core
{
    public interface AnotherChanceUsesRepository
    {
        int Get();
        void Use();
        void Reset();
    }
}
