/*
 * Looks up one product by id in the configured product list that the shop service emits once it is
 * initialized. Each emitted list is mapped to its matching entry.
 */
using System;
using UniRx;
using Garvotor.Sylania.Shop.Services;
using System.Linq;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Actions
{
    public class RetrieveProduct
    {
        private readonly ShopService shopService;
        private Subject<ProductDetails> productSubject;

        protected RetrieveProduct() { }

        public RetrieveProduct(ShopService shopService)
        {
            this.shopService = shopService;
        }

        public IObservable<ProductDetails> Execute(string productId)
        {
            return GetProducts()
                .Select(list => GetProductById(productId, list));
        }

        private static ProductDetails GetProductById(string productId, IEnumerable<ProductDetails> list)
        {
            // First throws when no product in the list has this id, so the id must be one the shop
            // is configured with.
            return list.First(product => product.Id == productId);
        }

        private IObservable<List<ProductDetails>> GetProducts()
        {
            return shopService.GetConfiguredProductsAfterInitialization();
        }
    }
}
