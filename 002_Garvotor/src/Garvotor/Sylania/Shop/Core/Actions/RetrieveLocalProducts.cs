using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using UniRx;

namespace Garvotor.Sylania.Shop.Core.Actions
{
    /// <summary>
    /// The configured products once the shop service is initialized, leaving out those the given
    /// predicate matches (with none, all of them).
    /// </summary>
    public class RetrieveLocalProducts
    {
        private readonly ShopService shopService;

        public RetrieveLocalProducts(ShopService shopService)
        {
            this.shopService = shopService;
        }

        public IObservable<List<ProductDetails>> Execute(Maybe<Predicate<ProductDetails>> productsToLeaveOut)
        {
            return shopService.GetConfiguredProductsAfterInitialization()
                .Select(products => productsToLeaveOut.HasValue
                    ? products.FindAll(product => !productsToLeaveOut.Value(product))
                    : products);
        }
    }
}
