/*
 * Wraps an integer rating value, which only the constructor assigns.
 */
namespace Garvotor.Sylania.Rating.Core.Domain
{
    public class PlayerEloRating
    {
        public PlayerEloRating(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }
}
