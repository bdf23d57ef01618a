/*
 * Builds a new 5x5 bingo card at once and wraps it in an observable that emits it a single time.
 * The score card gets fixed tile and line scores plus a multiplier grid in which six random cells
 * receive 5, 3, 3, 2, 2 and 2. The category grid takes 25 draws from the injected factory, and the
 * target score comes from the configuration fetcher.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Bingo.Core.CategoriesFactories;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Bingo.Shared;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core.Actions {
    public class GenerateCard {

        private const int LineSize = 5;
        private const int TileScore = 10;
        private const int LineScore = 50;

        private readonly CategoriesFactory categoriesFactory;
        private readonly BingoConfigurationFetcher configurationFetcher;

        public GenerateCard() {
        }

        public GenerateCard(CategoriesFactory categoriesFactory, BingoConfigurationFetcher configurationFetcher) {
            this.categoriesFactory = categoriesFactory;
            this.configurationFetcher = configurationFetcher;
        }

        public virtual IObservable<BingoCard> Execute() {
            var scoreCard = new ScoreCard(LineSize, TileScore, LineScore, AddMultipliers());
            var objectiveScore = configurationFetcher.GetTargetScore();
            var card = new BingoCard(objectiveScore, BuildCategoriesGrid(), scoreCard, new AnswersCollector());
            return Observable.Return(card);
        }

        private List<List<BingoCategory>> BuildCategoriesGrid() {
            var categoriesGrid = new List<List<BingoCategory>>();
            for (var i = 0; i < LineSize; i++) {
                var categoriesPerLine = new List<BingoCategory>();
                for (var j = 0; j < LineSize; j++) {
                    categoriesPerLine.Add(categoriesFactory.GetSomeCategory());
                }
                categoriesGrid.Add(categoriesPerLine);
            }

            return categoriesGrid;
        }

        private static List<List<int>> AddMultipliers() {
            var multipliers = new List<int>{5, 3, 3, 2, 2, 2};
            var grid = ScoreCard.GetIdentityMultipliersGrid(LineSize);
            multipliers.ForEach(value => AssignToGrid(grid, value));
            return grid;
        }

        private static void AssignToGrid(List<List<int>> grid, int value) {
            // Random.Range with int arguments excludes the upper bound, so row and column fall in
            // 0 to 4.
            var row = Random.Range(0, LineSize);
            var column = Random.Range(0, LineSize);
            // A cell counts as free only while it holds 1. An already assigned cell makes the
            // method recurse and draw another position, so the six multipliers land on six
            // distinct cells.
            if (grid[row][column] == 1) {
                grid[row][column] = value;
            } else {
                AssignToGrid(grid, value);
            }
        }
    }
}
