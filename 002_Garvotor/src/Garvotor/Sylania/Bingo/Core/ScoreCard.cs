/*
 * Tracks a square bingo card where each tile starts unplayed and is marked once as correct or
 * incorrect, and correct marks earn points. Tiles and multipliers share one layout, indexed
 * [column][row]. MarkTileAsCorrect adds the tile's weighted score, then checks only the column,
 * row and diagonals through that tile. For each of those lines it has just completed, it adds a
 * line bonus, counts the line and publishes an event. Callers read the running totals through the
 * getters and can subscribe to the four subjects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Bingo.Core
{
    public class ScoreCard
    {
        private readonly int lineSize;
        private readonly int tileScore;
        private readonly int lineScore;
        /// <summary>
        /// The outer list holds the columns and each inner list holds that column's rows, with
        /// lineSize entries on each side.
        /// </summary>
        private readonly List<List<Tile>> tiles;
        /// <summary>
        /// Uses the same [column][row] layout as tiles. A grid passed to the constructor is stored
        /// as given, so each side must have at least lineSize entries or lookups throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly List<List<int>> multipliers;
        private int score;
        private int completedLines;
        
        /// <summary>
        /// The column and row subjects emit the index just completed, and the diagonal subjects
        /// carry no value. Each one fires after score is updated, so a subscriber that calls
        /// GetScore already sees the bonus.
        /// </summary>
        public readonly ISubject<int> OnColumnCompleted = new Subject<int>();
        public readonly ISubject<int> OnRowCompleted = new Subject<int>();
        public readonly ISubject<Unit> OnIdentityDiagonalCompleted = new Subject<Unit>();
        public readonly ISubject<Unit> OnInverseDiagonalCompleted = new Subject<Unit>();
        
        public ScoreCard(int lineSize, int tileScore, int lineScore, List<List<int>> multipliers = null)
        {
            this.lineSize = lineSize;
            this.tileScore = tileScore;
            this.lineScore = lineScore;
            tiles = BuildBlankTilesGrid(lineSize);
            // Without a grid every tile gets multiplier 1, so a correct tile is worth exactly
            // tileScore.
            this.multipliers = multipliers ?? GetIdentityMultipliersGrid(lineSize);

            completedLines = 0;
        }

        public void MarkTileAsCorrect(TilePosition position)
        {
            // A tile that already has a result, correct or incorrect, is ignored, so a repeated
            // call cannot score twice.
            if (!IsTileAvailable(position))
            {
                return;
            }
            
            GetTile(position).MarkAsCorrect();

            var multiplier = multipliers[position.Column][position.Row];
            score += tileScore * multiplier;

            // Only lines through this tile are checked, and since this tile was not correct
            // before, none of them was complete before, so each line's bonus is counted once.
            // Example: on a 3x3 card with tileScore 10 and lineScore 50, marking the centre (1,1)
            // last on row 1 and both diagonals adds 10*multiplier plus 150 and raises
            // completedLines by 3.
            if (IsColumnComplete(position.Column))
            {
                score += lineScore;
                completedLines++;
                OnColumnCompleted.OnNext(position.Column);
            }

            if (IsRowComplete(position.Row))
            {
                score += lineScore;
                completedLines++;
                OnRowCompleted.OnNext(position.Row);
            }

            if (IsIdentityDiagonalComplete(position))
            {
                score += lineScore;
                completedLines++;
                OnIdentityDiagonalCompleted.OnNext(Unit.Default);
            }

            if (IsInverseDiagonalComplete(position))
            {
                score += lineScore;
                completedLines++;
                OnInverseDiagonalCompleted.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Changes only the tile's state and has no availability check; score and completedLines
        /// stay as they are.
        /// </summary>
        public void MarkTileAsIncorrect(TilePosition position)
        {
            GetTile(position).MarkAsIncorrect();
        }

        public bool IsTileAvailable(TilePosition position)
        {
            return !GetTile(position).HasResult();
        }

        public int GetScore()
        {
            return score;
        }

        public int GetCompletedLines()
        {
            return completedLines;
        }

        /// <summary>
        /// True once every tile has a result, correct or not; a card of size 0 counts as full.
        /// </summary>
        public bool IsCardFull()
        {
            return tiles.All(column => column.All(tile => tile.HasResult()));
        }

        public int GetMultiplier(TilePosition position)
        {
            return multipliers[position.Column][position.Row];
        }

        public int GetLineScore()
        {
            return lineScore;
        }

        public int GetTileScore()
        {
            return tileScore;
        }

        private bool IsColumnComplete(int columnIndex)
        {
            return GetColumn(columnIndex).All(tile => tile.IsCorrect());
        }

        private bool IsRowComplete(int rowIndex)
        {
            return GetRow(rowIndex).All(tile => tile.IsCorrect());
        }

        /// <summary>
        /// The Contains test skips the full scan when the tile is off this diagonal, and it relies
        /// on TilePosition's value equality.
        /// </summary>
        private bool IsIdentityDiagonalComplete(TilePosition position)
        {
            var identityDiagonalPositions = GetIdentityDiagonalPositions().ToList();
            return identityDiagonalPositions.Contains(position)
                   && identityDiagonalPositions.TrueForAll(pos => GetTile(pos).IsCorrect());
        }

        private bool IsInverseDiagonalComplete(TilePosition position)
        {
            var inverseDiagonalPositions = GetInverseDiagonalPositions().ToList();
            return inverseDiagonalPositions.Contains(position)
                   && inverseDiagonalPositions.TrueForAll(pos => GetTile(pos).IsCorrect());
        }

        /// <summary>
        /// Where filters lazily, so availability is read when the sequence is enumerated, in
        /// column-major order: (0,0), (0,1), ... (1,0).
        /// </summary>
        public IEnumerable<TilePosition> GetAvailableTilePositions()
        {
            return GetTilePositions().Where(position => IsTileAvailable(position));
        }

        private IEnumerable<TilePosition> GetTilePositions()
        {
            var tilePositions = new List<TilePosition>();
            for (var col = 0; col < lineSize; col++)
            {
                for (var row = 0; row < lineSize; row++)
                {
                    tilePositions.Add(new TilePosition(col, row));
                }
            }

            return tilePositions;
        }

        private IEnumerable<TilePosition> GetIdentityDiagonalPositions()
        {
            for (var col = 0; col < lineSize; col++)
            {
                yield return new TilePosition(col, col);
            }
        }

        private IEnumerable<TilePosition> GetInverseDiagonalPositions()
        {
            for (var col = 0; col < lineSize; col++)
            {
                // For lineSize 3 this yields (0,2), (1,1), (2,0).
                yield return new TilePosition(col, lineSize - col - 1);
            }
        }

        private IEnumerable<Tile> GetColumn(int columnIndex)
        {
            return tiles[columnIndex];
        }

        private IEnumerable<Tile> GetRow(int rowIndex)
        {
            // Builds the row by taking the rowIndex entry from each column.
            return tiles.Select(column => column[rowIndex]).ToList();
        }

        private Tile GetTile(TilePosition position)
        {
            return tiles[position.Column][position.Row];
        }

        public static List<List<int>> GetIdentityMultipliersGrid(int size)
        {
            var newMultipliers = new List<List<int>>();
            for (var col = 0; col < size; col++)
            {
                var column = new List<int>();
                for (var row = 0; row < size; row++)
                {
                    column.Add(1);
                }
                newMultipliers.Add(column);
            }

            return newMultipliers;
        }
        
        private static List<List<Tile>> BuildBlankTilesGrid(int lineSize)
        {
            var cols = new List<List<Tile>>();
            for (var i = 0; i < lineSize; i++)
            {
                var column = new List<Tile>();
                cols.Add(column);
                for (var j = 0; j < lineSize; j++)
                {
                    column.Add(new Tile());
                }
            }

            return cols;
        }

        /// <summary>
        /// result is Nothing while the tile is unplayed, true when correct and false when
        /// incorrect; IsCorrect treats Nothing as false.
        /// </summary>
        private class Tile
        {
            private Maybe<bool> result;

            public Tile()
            {
                result = Maybe<bool>.Nothing;
            }

            public void MarkAsCorrect()
            {
                result = true.ToMaybe();
            }

            public void MarkAsIncorrect()
            {
                result = false.ToMaybe();
            }

            public bool IsCorrect()
            {
                return result.SelectOrElse(val => val, () => false);
            }

            public bool HasResult()
            {
                return result.IsSomething();
            }
        }
    }
}
