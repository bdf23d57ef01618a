/*
 * Picks each category uniformly at random from all enum values, with no memory of earlier picks,
 * so a card may repeat or miss categories.
 */
using System.Linq;
using Garvotor.Sylania.Shared.Core;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.Core.CategoriesFactories {
    public class RandomCategoriesFactory : CategoriesFactory {

        public RandomCategoriesFactory() {
        }

        public BingoCategory GetSomeCategory() {
            var categories = EnumEx.GetValues<BingoCategory>();
            var randomPosition = Random.Range(0, categories.Count);
            return categories.ElementAt(randomPosition);
        }
    }
}
