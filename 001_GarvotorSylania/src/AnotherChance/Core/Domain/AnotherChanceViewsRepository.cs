/*
 * Contract to read, set and reset one stored integer value.
 */
namespace Garvotor.Sylania.AnotherChance.Core.Domain {

    public interface AnotherChanceViewsRepository
    {
        int Get();

        void Set();

        void Reset();
    }
}
