/*
 * Holds a card's tiles, grouped by column, and its current category for the view. Two models are
 * equal when object.Equals says their Tiles are equal. For two List instances that holds only when
 * they are the same list or both are null. The current category plays no part in equality or the
 * hash.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core;
using Functional.Maybe;

namespace Garvotor.Sylania.Bingo.Presentation
{
    public class CardViewModel
    {
        public Maybe<BingoCategory> CurrentCategory { get; private set; }
        public List<List<TileViewModel>> Tiles { get; private set; }

        public CardViewModel(List<List<TileViewModel>> tiles, Maybe<BingoCategory> currentCategory)
        {
            CurrentCategory = currentCategory;
            Tiles = tiles;
        }

        bool Equals(CardViewModel other)
        {
            return object.Equals(Tiles, other.Tiles);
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

            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((CardViewModel) obj);
        }

        public override int GetHashCode()
        {
            // A null Tiles hashes to 0, which stays consistent with two models with null Tiles
            // comparing equal.
            return Tiles != null ? Tiles.GetHashCode() : 0;
        }
    }
}
