using System;
using System.Collections.Generic;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Services;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class LocalShopGateway : ShopGateway
    {
        public IObservable<List<ProductDetails>> RetrieveProducts()
        {
            return Observable.Return(new List<ProductDetails>
                                     {
                                         new ConsumableDetails(
                                             "testingProduct3",
                                             "com.garvotor.trivia.preguntados2.150gold",
                                             0.99,
                                             ProductSkin.Orange,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Bombs, 2),
                                                 new ProductItem(Currency.ExtraTimes, 2),
                                                 new ProductItem(Currency.Skips, 2),
                                                 new ProductItem(Currency.DoubleGuesses, 2),
                                                 new ProductItem(Currency.Gold, 200),
                                                 new ProductItem(Currency.Lives, 5)
                                             },
                                             new Offer(OfferType.Recommended, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct4",
                                             "com.garvotor.trivia.preguntados2.test4",
                                             0.99,
                                             ProductSkin.Orange,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Bombs, 2),
                                                 new ProductItem(Currency.ExtraTimes, 2),
                                                 new ProductItem(Currency.Skips, 2),
                                                 new ProductItem(Currency.DoubleGuesses, 2),
                                                 new ProductItem(Currency.Gold, 200)
                                             },
                                             new Offer(OfferType.Recommended, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct2",
                                             "com.garvotor.trivia.preguntados2.test2",
                                             0.99,
                                             ProductSkin.Gray,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Gold, 50),
                                                 new ProductItem(Currency.Bombs, 2),
                                                 new ProductItem(Currency.ExtraTimes, 2)
                                             },
                                             new Offer(OfferType.Recommended, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct5",
                                             "com.garvotor.trivia.preguntados2.test5",
                                             0.99,
                                             ProductSkin.Gray,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Bombs, 2),
                                                 new ProductItem(Currency.ExtraTimes, 2)
                                             },
                                             new Offer(OfferType.New, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct1",
                                             GetStoreId("com.garvotor.trivia.preguntados2.test1", "com.garvotor.trivia.preguntados2.test1"),
                                             0.99,
                                             ProductSkin.Pink,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Gold, 150)
                                             },
                                             new Offer(OfferType.Recommended, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct6",
                                             GetStoreId("com.garvotor.trivia.preguntados2.test6", "com.garvotor.trivia.preguntados2.test6"),
                                             0.99,
                                             ProductSkin.Pink,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Gold, 150)
                                             },
                                             new Offer(OfferType.New, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new ConsumableDetails(
                                             "testingProduct7",
                                             GetStoreId("com.garvotor.trivia.preguntados2.test7", "com.garvotor.trivia.preguntados2.test7"),
                                             0.99,
                                             ProductSkin.Pink,
                                             new List<ProductItem>
                                             {
                                                 new ProductItem(Currency.Gold, 150)
                                             },
                                             new Offer(OfferType.Recommended, Maybe<int>.Nothing).ToMaybe(),
                                             true,
                                             null
                                         ),
                                         new SubscriptionDetails(
                                             "subscriptiontest1",
                                             GetStoreId("com.garvotor.trivia.preguntados2.vip_pass_1", "com.garvotor.trivia.preguntados2.no_more_ads"),
                                             0.99,
                                             ProductSkin.VipPassSubscription,
                                             new List<ProductItem>(),
                                             Maybe<Offer>.Nothing,
                                             new SubscriptionDuration(12, SubscriptionTimeUnit.Months),
                                             false,
                                             true
                                             ),
                                         new SubscriptionDetails(
                                             "subscriptiontest3",
                                             GetStoreId("com.garvotor.trivia.preguntados2.vip_pass_2", "com.garvotor.trivia.preguntados2.no_more_ads2"),
                                             0.99,
                                             ProductSkin.VipPassSubscription,
                                             new List<ProductItem>(),
                                             Maybe<Offer>.Nothing,
                                             new SubscriptionDuration(12, SubscriptionTimeUnit.Months),
                                             false,
                                             true
                                             ),
                                         new SubscriptionDetails(
                                             "subscriptiontest3",
                                             GetStoreId("com.garvotor.trivia.preguntados2.vip_pass_3", "com.garvotor.trivia.preguntados2.no_more_ads3"),
                                             0.99,
                                             ProductSkin.VipPassSubscription,
                                             new List<ProductItem>(),
                                             Maybe<Offer>.Nothing,
                                             new SubscriptionDuration(12, SubscriptionTimeUnit.Months),
                                             true,
                                             true
                                             )
                                     });
        }

        private static string GetStoreId(string iosStoreId, string androidStoreId)
        {
#if UNITY_ANDROID
            return androidStoreId;
#elif UNITY_IOS
            return iosStoreId;
#else
            throw new System.Exception("No store id platform");
#endif
        }

        public IObservable<Domain.PurchasedProduct> ConfirmPurchase(string productId, string receipt)
        {
            return Observable.Return(new Domain.PurchasedProduct(Result.Confirmed));
        }

        public IObservable<Unit> CancelSubscription(string any)
        {
            return Observable.ReturnUnit();
        }

        public IObservable<bool> UpdateMembershipStatus(string subscriptionId, string receipt)
        {
            return Observable.Return(false);
        }

        public IObservable<bool> GetMembershipStatus()
        {
            return Observable.Return(false);
        }
    }
}
