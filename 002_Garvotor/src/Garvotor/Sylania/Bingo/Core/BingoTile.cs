/*
 * Pairs a tile's category with its score multiplier, as BingoCard.GetGrid builds one for each grid
 * position.
 */
namespace Garvotor.Sylania.Bingo.Core {
    public class BingoTile {

        public BingoTile(BingoCategory category, int multiplier) {
            Category = category;
            Multiplier = multiplier;
        }

        public BingoCategory Category { get; private set; }

        public int Multiplier { get; private set; }
    }
}
