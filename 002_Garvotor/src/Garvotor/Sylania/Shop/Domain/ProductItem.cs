/*
 * One entry in a product's contents: which currency is granted and how much of it.
 */
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Domain
{
    public class ProductItem
    {
        public readonly Currency Product;
        public readonly int Amount;

        public ProductItem(Currency product, int amount) {
            this.Product = product;
            this.Amount = amount;
        }
    }
}
