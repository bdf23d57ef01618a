/*
 * Immutable flag for whether bingo was accessed; MarkAsAccessed returns a new instance set to true
 * and leaves the original unchanged.
 */
namespace Garvotor.Sylania.Bingo.Core
{
    public class BingoAccessed
    {
        private readonly bool wasAccessed;

        public BingoAccessed(bool wasAccessed)
        {
            this.wasAccessed = wasAccessed;
        }

        public bool WereAccessed()
        {
            return wasAccessed;
        }

        public BingoAccessed MarkAsAccessed()
        {
            return new BingoAccessed(true);
        }
    }
}
