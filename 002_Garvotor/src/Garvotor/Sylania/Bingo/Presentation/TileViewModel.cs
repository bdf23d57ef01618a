/*
 * Copies a tile's category and multiplier for display. Equality and the hash use only Category, so
 * two tiles with the same category and different multipliers compare equal.
 */
using Garvotor.Sylania.Bingo.Core;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public class TileViewModel
    {
        public BingoCategory Category { get; private set; }
        public int Multiplier { get; private set; }
        public TileViewModel(BingoTile tile)
        {
            Category = tile.Category;
            Multiplier = tile.Multiplier;
        }

        bool Equals(TileViewModel other)
        {
            return Category == other.Category;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((TileViewModel) obj);
        }

        public override int GetHashCode()
        {
            // Uses the category's underlying integer as the hash, matching the category-only
            // equality above.
            return (int) Category;
        }
    }
}
