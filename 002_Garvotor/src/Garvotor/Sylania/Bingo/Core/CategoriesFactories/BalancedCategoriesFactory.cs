/*
 * Hands out categories from a counted pool so a card gets a near even mix. Each category starts
 * with the card size divided by the number of categories, rounded down, and every draw picks a
 * random remaining category and takes one from its count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core.CategoriesFactories {
    public class BalancedCategoriesFactory : CategoriesFactory {

        private readonly Dictionary<BingoCategory, int> availableCategories = new Dictionary<BingoCategory, int>();
        private readonly System.Random random = new System.Random();

        public BalancedCategoriesFactory(int lineSize) {
            var cardSize = lineSize * lineSize;
            SetupAvailableCategories(cardSize);
        }

        private void SetupAvailableCategories(int cardSize) {
            var totalCategories = EnumEx.Count<BingoCategory>();
            // For a 5x5 card of 25 tiles and, say, 6 categories, this gives 4 each, 24 in total.
            // The 25th draw then comes from the refill of one per category.
            var countPerCategory = (int)Math.Floor((float)cardSize / totalCategories);
            FillCategoriesAvailable(countPerCategory);
        }

        public BingoCategory GetSomeCategory() {
            var randomPosition = random.Next(availableCategories.Count);
            var selectedCategory = availableCategories.ElementAt(randomPosition).Key;
            UseCategory(selectedCategory);
            return selectedCategory;
        }

        private void UseCategory(BingoCategory category) {
            availableCategories[category]--;
            if (availableCategories[category] == 0) {
                availableCategories.Remove(category);
            }

            if (availableCategories.Count == 0) {
                FillCategoriesAvailable(1);
            }
        }

        /// <summary>
        /// Add throws on an existing key, so this is called only while the pool is empty: in the
        /// constructor and after the last count reaches zero.
        /// </summary>
        private void FillCategoriesAvailable(int countPerCategory) {
            foreach (var category in EnumEx.GetValues<BingoCategory>()) {
                availableCategories.Add(category, countPerCategory);
            }
        }
    }
}
