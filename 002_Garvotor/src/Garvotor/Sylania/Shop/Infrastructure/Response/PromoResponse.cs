/*
 * Reads a JSON body whose "promos" array holds consumable entries, using Newtonsoft.Json. Each
 * entry becomes ConsumableDetails with its id, store id, price, purchasable flag and name copied
 * over, and with no offer. Each item's currency is mapped by ConsumableMapper and keeps its
 * amount.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shop.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Shop.Infrastructure.Response
{
    public class PromoResponse
    {
        [JsonProperty("promos")]
        public List<ConsumableResponse> Promos;
        private readonly ConsumableMapper consumableMapper;

        public PromoResponse()
        {
            // Json.NET uses this parameterless constructor when deserializing, so instances built
            // by Deserialize also get a mapper.
            consumableMapper = new ConsumableMapper();
        }

        public static PromoResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<PromoResponse>(json);
        }

        public List<ProductDetails> ProductDetails()
        {
            // If the JSON had no promos array, Promos stays null and Select throws.
            return Promos.Select(CreateConsumableDetails).ToList();
        }

        private ProductDetails CreateConsumableDetails(ConsumableResponse product)
        {
            // Every entry in a promo response gets the promo bundle skin, whatever the server sent.
            var it = ProductSkin.PromoBundle;
            var consumableDetails = CreateConsumableDetails(product, it);
			return consumableDetails;
        }

        private ConsumableDetails CreateConsumableDetails(ConsumableResponse product, ProductSkin it)
        {
            return new ConsumableDetails(
                product.Id,
                product.ProductStoreId,
                product.ReferencePrice,
                it,
                product.Items.Select(MapToProductItem).ToList(), 
                Functional.Maybe.Maybe<Offer>.Nothing, 
                product.Purchasable,
                product.Name);
        }

        private ProductItem MapToProductItem(ProductItemResponse item)
        {
            return new ProductItem(consumableMapper.MapToCurrency(item.Item), item.Amount);
        }

    } 
} 
