/*
 * Contract for reading and storing a BingoAccessed value.
 */
namespace Garvotor.Sylania.Bingo.Core.Repositories
{
    public interface BingoAccessedRepository
    {
        BingoAccessed WasAccessed();

        void Save(BingoAccessed accessed);
    }
}
