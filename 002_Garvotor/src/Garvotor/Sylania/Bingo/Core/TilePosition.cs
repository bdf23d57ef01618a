/*
 * Column and row coordinate on a bingo card with value equality, so two instances naming the same
 * cell compare equal and hash alike; ScoreCard's diagonal Contains checks depend on this.
 */
namespace Garvotor.Sylania.Bingo.Core
{
    public class TilePosition
    {
        public int Column { get; private set; }
        public int Row { get; private set; }

        public TilePosition(int column, int row)
        {
            Column = column;
            Row = row;
        }

        protected bool Equals(TilePosition other)
        {
            return Column == other.Column && Row == other.Row;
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

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // TilePosition.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TilePosition) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap on overflow instead of throwing.
            unchecked
            {
                return (Column * 397) ^ Row;
            }
        }
    }
}
