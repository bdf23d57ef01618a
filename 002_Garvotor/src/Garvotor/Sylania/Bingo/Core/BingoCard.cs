/*
 * Holds the state of one bingo game: a category grid indexed column first, a ScoreCard that tracks
 * marked tiles, scores, multipliers and lines, and an AnswersCollector that is replaced after each
 * answer. A current category is drawn at construction and again after each mark call, chosen among
 * the distinct categories of tiles the score card still reports available. Each mark call first
 * records the score gained under the category that was current before the call, then draws the
 * next category, then reports Win, Lose or InProgress. The line and diagonal subjects are the
 * score card's own subjects, exposed directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo.Core.Domain;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core {
    public class BingoCard {

        public readonly ISubject<int> OnColumnCompleted;
        public readonly ISubject<int> OnRowCompleted;
        public readonly ISubject<Unit> OnIdentityDiagonalCompleted;
        public readonly ISubject<Unit> OnInverseDiagonalCompleted;

        private readonly int objectiveScore;
        private readonly List<List<BingoCategory>> bingoCategoryColumns;
        private readonly ScoreCard scoreCard;
        private AnswersCollector answersCollector;

        public BingoCard(int objectiveScore, List<List<BingoCategory>> bingoCategoryColumns, ScoreCard scoreCard, AnswersCollector answersCollector) {
            this.objectiveScore = objectiveScore;
            this.bingoCategoryColumns = bingoCategoryColumns;
            this.scoreCard = scoreCard;
            this.answersCollector = answersCollector;
            OnRowCompleted = scoreCard.OnRowCompleted;
            OnColumnCompleted = scoreCard.OnColumnCompleted;
            OnIdentityDiagonalCompleted = scoreCard.OnIdentityDiagonalCompleted;
            OnInverseDiagonalCompleted = scoreCard.OnInverseDiagonalCompleted;
            // This must run after scoreCard is assigned, because drawing a category asks the score
            // card for available tiles.
            ChangeCurrentCategory();
        }

        public Maybe<BingoCategory> CurrentCategory { get; private set; }

        public List<List<BingoTile>> GetGrid() {
            return bingoCategoryColumns
                .Select((column, columnIndex) => {
                    return column
                        .Select((category, rowIndex) => {
                            // The outer list is treated as columns and the inner list as rows, so
                            // each multiplier is looked up at (columnIndex, rowIndex), which
                            // matches GetCategory.
                            return new BingoTile(category, scoreCard.GetMultiplier(new TilePosition(columnIndex, rowIndex)));
                        })
                        .ToList();
                })
                .ToList();
        }

        public BingoResult MarkTileAsCorrect(TilePosition position) {
            int scoreBeforeAnswer = scoreCard.GetScore();
            scoreCard.MarkTileAsCorrect(position);
            // The category is read before ChangeCurrentCategory replaces it, so the answer is
            // credited to the category the question was asked for. This relies on CurrentCategory
            // holding a value.
            CountCorrectAnswer(scoreBeforeAnswer, scoreCard.GetScore(), GetCurrentSelectedCategory());
            ChangeCurrentCategory();
            return CalculateResult();
        }

        public BingoResult MarkTileAsIncorrect(TilePosition position) {
            int scoreBeforeAnswer = scoreCard.GetScore();
            scoreCard.MarkTileAsIncorrect(position);
            CountIncorrectAnswer(scoreBeforeAnswer, scoreCard.GetScore(), GetCurrentSelectedCategory());
            ChangeCurrentCategory();
            return CalculateResult();
        }

        private BingoResult CalculateResult() {
            // Win is checked first, so reaching the objective on the last free tile counts as a
            // win. With an objective of 200, a full card scoring 210 returns Win and a full card
            // at 190 returns Lose.
            return HasReachedObjective() ? BingoResult.Win : scoreCard.IsCardFull() ? BingoResult.Lose : BingoResult.InProgress;
        }

        public int GetCurrentScore() {
            return scoreCard.GetScore();
        }

        public int GetObjectiveScore() {
            return objectiveScore;
        }

        public bool IsTileAvailable(TilePosition position) {
            return scoreCard.IsTileAvailable(position);    
        }

        public BingoCategory GetCategory(TilePosition position) {
            return bingoCategoryColumns[position.Column][position.Row];
        }

        private BingoCategory GetCurrentSelectedCategory() {
            return CurrentCategory.Value;
        }

        public int GetLineScore() {
            return scoreCard.GetLineScore();
        }

        public int GetTileScore() {
            return scoreCard.GetTileScore();
        }

        private Maybe<BingoCategory> GetRandomAvailableCategory() {
            var availableCategories = GetAvailableCategories().ToList();
            // With no free tile left, the current category becomes Nothing.
            if (availableCategories.Count == 0) {
                return Maybe<BingoCategory>.Nothing;
            }

            // The draw is uniform over distinct categories, not tiles: if ten free tiles hold
            // category A and one holds B, each has a one-in-two chance.
            var random = UnityEngine.Random.Range(0, availableCategories.Count);
            return availableCategories[random].ToMaybe();
        }

        public IEnumerable<BingoCategory> GetAvailableCategories() {
            return scoreCard.GetAvailableTilePositions()
                .Select(GetCategory)
                .Distinct();
        }
            
        private bool HasReachedObjective() {
            return GetCurrentScore() >= objectiveScore;
        }

        private void ChangeCurrentCategory() {
            CurrentCategory = GetRandomAvailableCategory();
        }

        private void CountCorrectAnswer(int scoreBeforeAnswer, int scoreAfterAnswer, BingoCategory categoryAnswer) {
            // The collector is replaced rather than mutated. Counting yields a new collector, and
            // UpdateLastAnswer then attaches the score gained, after minus before.
            answersCollector = answersCollector.CountCorrectAnswer();
            answersCollector = answersCollector.UpdateLastAnswer(scoreBeforeAnswer, scoreAfterAnswer, categoryAnswer, CategoryAnsweredResult.Correct);
        }

        private void CountIncorrectAnswer(int scoreBeforeAnswer, int scoreAfterAnswer, BingoCategory categoryAnswer) {
            answersCollector = answersCollector.CountIncorrectAnswer();
            answersCollector = answersCollector.UpdateLastAnswer(scoreBeforeAnswer, scoreAfterAnswer, categoryAnswer, CategoryAnsweredResult.Incorrect);
        }

        public int GetCorrectAnswers() {
            return answersCollector.GetCorrectAnswers();
        }

        public int GetCompletedLines() {
            return scoreCard.GetCompletedLines();
        }

        public Maybe<CategoryAnswered> GetLastAnswered() {
            return answersCollector.GetLastAnswered();
        }
    }
}
