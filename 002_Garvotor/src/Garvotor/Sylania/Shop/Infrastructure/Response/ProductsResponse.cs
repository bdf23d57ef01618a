/*
 * Holds the shop catalog as deserialized from JSON and turns it into domain objects. Deserialize
 * fills the consumables, subscriptions and deals fields through Json.NET. ProductDetails then maps
 * each consumable and subscription into a details object, and GetDailyDeals turns the deals block
 * into a Deals value whose next generation time is counted from the clock. String codes for skins,
 * offer types, time units and currencies are resolved through fixed lookup tables. An unknown skin
 * falls back to a default skin marked not purchasable, an unknown offer type drops the offer, and
 * an unknown currency key throws in ConsumableMapper.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Deals;
using Garvotor.Sylania.Shop.Deals.Domain;
using Garvotor.Sylania.Shop.Domain;
using Garvotor.Sylania.Shop.Utils;
using Functional.Maybe;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Assertions;

namespace Garvotor.Sylania.Shop.Infrastructure.Response
{
    public class ProductsResponse
    {
        /// <summary>
        /// ProductDetails calls Select on this list and on Subscriptions, so both keys must be
        /// present in the JSON. Json.NET leaves a missing list null.
        /// </summary>
        [JsonProperty("consumables")]
        public List<ConsumableResponse> Consumables;

        [JsonProperty("subscriptions")]
        public List<SubscriptionResponse> Subscriptions;

        /// <summary>
        /// Only read by GetDailyDeals, which needs its Items, RemainingSeconds and id.
        /// </summary>
        [JsonProperty("deals")]
        public DealsResponse deals;

        /// <summary>
        /// Json.NET creates instances through the public parameterless constructor, so this mapper
        /// is also set on objects built by Deserialize.
        /// </summary>
        private readonly ConsumableMapper consumableMapper;
        private readonly Map<string, SubscriptionTimeUnit> subscriptionTimeUnits = Map.Of(
            Entry.Create("month", SubscriptionTimeUnit.Months),
            Entry.Create("day", SubscriptionTimeUnit.Days),
            Entry.Create("year", SubscriptionTimeUnit.Years));

        /// <summary>
        /// A type code missing from this table makes MapToOffer return Nothing, so the product is
        /// shown with no offer rather than failing.
        /// </summary>
        private readonly Map<string, OfferType> offerTypes = Map.Of(
            Entry.Create("new", OfferType.New),
            Entry.Create("sale", OfferType.Sale),
            Entry.Create("recommended", OfferType.Recommended),
            Entry.Create("vip_price", OfferType.VipPrice),
            Entry.Create("vip_extra_gold", OfferType.VipExtraGold),
            Entry.Create("vip_extra_power_ups", OfferType.VipExtraPowerUps));

        /// <summary>
        /// A skin code missing from this table sends the product down the non-purchasable path,
        /// with a fixed default skin.
        /// </summary>
        private readonly Map<string, ProductSkin> skins = Map.Of(
            Entry.Create("special_bundle", ProductSkin.SpecialBundle),
            Entry.Create("standard_bundle", ProductSkin.StandardBundle),
            Entry.Create("standard_product", ProductSkin.StandardProduct),
            Entry.Create("vip_subscription", ProductSkin.VipPassSubscription),
            Entry.Create("vip_product", ProductSkin.VipProduct),
            Entry.Create("vip_bundle", ProductSkin.VipBundle),
            Entry.Create("promo_bundle", ProductSkin.PromoBundle),
            Entry.Create("promo_gold", ProductSkin.PromoGold),
            Entry.Create("promo_bomb", ProductSkin.PromoBomb),
            Entry.Create("piggy_bank", ProductSkin.PiggyBank)
        );

        public ProductsResponse()
        {
            consumableMapper = new ConsumableMapper();
        }

        public static ProductsResponse Deserialize(string json)
        {
            var productsResponse = JsonConvert.DeserializeObject<ProductsResponse>(json);
            return productsResponse;
        }

        /// <summary>
        /// Consumables come first, then subscriptions, each in the order of the response. Any item
        /// with an unknown currency key throws and aborts the whole list.
        /// </summary>
        public List<ProductDetails> ProductDetails()
        {
            var result = new List<ProductDetails>();
            result.AddRange(Consumables.Select(CreateConsumableDetails));
            result.AddRange(Subscriptions.Select(CreateSubscriptionDetails));

            return result;
        }

        public Deals.Deals GetDailyDeals(Clock clock)
        {
            return GenerateDeals(deals, clock);
        }

        /// <summary>
        /// The next generation time is now in UTC plus the server's remaining seconds: at 12:00:00
        /// UTC with RemainingSeconds 3600, deals regenerate at 13:00:00 UTC.
        /// </summary>
        private Deals.Deals GenerateDeals(DealsResponse dealsResponse, Clock clock)
        {
            List<Deal> dailyDeals = dealsResponse.Items.Select(ToDailyDeal).ToList();
            DateTime nextGenerationTime = clock.NowInUTC().AddSeconds(dealsResponse.RemainingSeconds);
            return new Deals.Deals(dailyDeals, nextGenerationTime, dealsResponse.id);
        }

        /// <summary>
        /// Duration deals give a time-limited reward, for example RewardDurationInSeconds 900 for
        /// 15 minutes, and carry a cost in the mapped currency. Every other deal gives RewardAmount
        /// units with a null cost.
        /// </summary>
        private Deal ToDailyDeal(DealResponse deal)
        {
            // Mapped before the branch, so an unknown RewardType throws for both kinds of deal.
            var dealReward = consumableMapper.MapToCurrency(deal.RewardType);
            if (deal.IsDurationDeal())
            {
                var dealCurrency = CurrencyToStringMapper.Map(deal.CostCurrency);
                var reward = new Core.Domain.DealReward(dealReward, TimeSpan.FromSeconds(deal.RewardDurationInSeconds));
                var cost = new Core.Domain.DealCost(dealCurrency, deal.CostAmount);

                return new Deal(deal.Id, reward, cost);
            }

            return new Deal(deal.Id, new Core.Domain.DealReward(dealReward, deal.RewardAmount), null);
        }

        /// <summary>
        /// With a known skin, the details use that skin and the response's purchasable flag. With
        /// an unknown skin, the product still appears but as StandardProduct and not purchasable.
        /// </summary>
        private ProductDetails CreateConsumableDetails(ConsumableResponse product)
        {
            Maybe<ProductSkin> productSkin = MapToProductSkin(product.Skin);
            ConsumableDetails details =
                productSkin
                    .Select(it => CreateConsumableDetails(product, it))
                    .OrElse(() => CreateNonPurchasableConsumableDetails(product));

            return details;
        }

        private ProductDetails CreateSubscriptionDetails(SubscriptionResponse product)
        {
            Maybe<ProductSkin> productSkin = MapToProductSkin(product.Skin);
            SubscriptionDetails details =
                productSkin
                    .Select(it => CreateSubscriptionDetails(product, it))
                    .OrElse(() => CreateNonPurchasableSubscriptionDetails(product));

            return details;
        }

        /// <summary>
        /// Same fields as CreateSubscriptionDetails, except that the skin is fixed to
        /// VipPassSubscription and purchasable is forced to false.
        /// </summary>
        private SubscriptionDetails CreateNonPurchasableSubscriptionDetails(SubscriptionResponse product)
        {
            return new SubscriptionDetails(
                product.Id,
                product.ProductStoreId,
                product.ReferencePrice,
                ProductSkin.VipPassSubscription,
                product.Items
                    .Select(MapToProductItem)
                    .ToList(),
                MapToOffer(product.Offer),
                new SubscriptionDuration(
                    product.Duration.Amount,
                    MapToTimeUnit(product.Duration.TimeUnit)
                 ),
                product.FreeTrialAvailable,
                false
                );
        }

        private SubscriptionDetails CreateSubscriptionDetails(SubscriptionResponse product, ProductSkin skin)
        {
            return new SubscriptionDetails(
                product.Id,
                product.ProductStoreId,
                product.ReferencePrice,
                skin,
                product.Items
                    .Select(MapToProductItem)
                    .ToList(),
                MapToOffer(product.Offer),
                new SubscriptionDuration(
                    product.Duration.Amount,
                    MapToTimeUnit(product.Duration.TimeUnit)
                ),
                product.FreeTrialAvailable,
                product.Purchasable
            );
        }

        /// <summary>
        /// Fallback for unknown consumable skins: the skin becomes StandardProduct and purchasable
        /// is false, whatever the response said.
        /// </summary>
        private ConsumableDetails CreateNonPurchasableConsumableDetails(ConsumableResponse product)
        {
            return new ConsumableDetails(
                product.Id,
                product.ProductStoreId,
                product.ReferencePrice,
                ProductSkin.StandardProduct,
                product
                    .Items
                    .Select(MapToProductItem)
                    .ToList(),
                MapToOffer(product.Offer),
                false, product.Name);
        }

        private ConsumableDetails CreateConsumableDetails(ConsumableResponse product, ProductSkin it)
        {
            return new ConsumableDetails(
                product.Id,
                product.ProductStoreId,
                product.ReferencePrice,
                it,
                product
                    .Items
                    .Select(MapToProductItem)
                    .ToList(),
                MapToOffer(product.Offer),
                product.Purchasable, product.Name
            );
        }

        /// <summary>
        /// Unlike the skin and offer lookups, this one returns the value directly with no Maybe
        /// fallback, and the result goes straight into SubscriptionDuration.
        /// </summary>
        private SubscriptionTimeUnit MapToTimeUnit(string durationTimeUnit)
        {
            return subscriptionTimeUnits[durationTimeUnit];
        }

        private Maybe<OfferType> MapToOfferType(string productOfferType)
        {
            return offerTypes.Get(productOfferType);
        }

        /// <summary>
        /// The result is Nothing when the offer is absent or its type code is unknown. Example:
        /// type "sale" with benefit 20 and no reference product gives Offer(Sale, 20, Nothing).
        /// </summary>
        private Maybe<Offer> MapToOffer(OfferResponse productOffer)
        {
            Maybe<OfferResponse> maybeOffer = productOffer.ToMaybe();
            // Benefit is an int, so a missing benefit arrives as 0; zero is therefore treated as
            // no benefit. A null ReferenceProduct becomes Nothing through ToMaybe.
            return from offer in maybeOffer
                from it in MapToOfferType(offer.Type)
                let benefit = offer.Benefit == 0 ? Maybe<int>.Nothing : offer.Benefit.ToMaybe()
                select new Offer(
                    it,
                    benefit,
                    offer.ReferenceProduct.ToMaybe()
                );
        }

        /// <summary>
        /// The item key goes through ConsumableMapper, so an unknown key throws and stops the whole
        /// product mapping.
        /// </summary>
        private ProductItem MapToProductItem(ProductItemResponse item)
        {
            return new ProductItem(consumableMapper.MapToCurrency(item.Item), item.Amount);
        }

        private Maybe<ProductSkin> MapToProductSkin(string skin)
        {
            return skins.Get(skin);
        }
    }

    public class ConsumableResponse
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("skin")]
        public string Skin;

        [JsonProperty("product_store_id")]
        public string ProductStoreId;

        [JsonProperty("reference_price")]
        public double ReferencePrice;

        [JsonProperty("purchasable")]
        public bool Purchasable;

        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name;

        [JsonProperty("offer", NullValueHandling = NullValueHandling.Ignore)]
        public OfferResponse Offer;

        /// <summary>
        /// Starts as an empty list. With NullValueHandling.Ignore, both an explicit null and a
        /// missing key keep that empty list, so the mappers can always Select over it.
        /// </summary>
        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public List<ProductItemResponse> Items = new List<ProductItemResponse>();
    }

    public class SubscriptionResponse
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("skin")]
        public string Skin;

        [JsonProperty("product_store_id")]
        public string ProductStoreId;

        [JsonProperty("reference_price")]
        public double ReferencePrice;

        [JsonProperty("purchasable")]
        public bool Purchasable;

        [JsonProperty("free_trial_available")]
        public bool FreeTrialAvailable;

        /// <summary>
        /// Has no default value, yet both subscription mappers read Duration.Amount and
        /// Duration.TimeUnit, so each subscription needs a duration object.
        /// </summary>
        [JsonProperty("duration")]
        public DurationResponse Duration;

        [JsonProperty("offer", NullValueHandling = NullValueHandling.Ignore)]
        public OfferResponse Offer;

        [JsonProperty("items", NullValueHandling = NullValueHandling.Ignore)]
        public List<ProductItemResponse> Items = new List<ProductItemResponse>();
    }

    public class DurationResponse
    {
        [JsonProperty("time_unit")]
        public string TimeUnit;

        [JsonProperty("amount")]
        public int Amount;
    }

    public class ProductItemResponse
    {
        [JsonProperty("item")]
        public string Item;

        [JsonProperty("amount")]
        public int Amount;
    }

    public class PurchasedProductResponse
    {
        [JsonProperty("purchasable_again")]
        public string PurchasableAgain;
    }

    public class OfferResponse
    {
        [JsonProperty("type")]
        public string Type;

        /// <summary>
        /// Being an int, an absent or null benefit stays 0, which MapToOffer reads as no benefit.
        /// </summary>
        [JsonProperty("benefit", NullValueHandling = NullValueHandling.Ignore)]
        public int Benefit;

        [JsonProperty("reference_product", NullValueHandling = NullValueHandling.Ignore)]
        public string ReferenceProduct;
    }
}
