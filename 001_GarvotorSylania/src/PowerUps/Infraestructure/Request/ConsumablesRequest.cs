/*
 * Builds the JSON body that lists the consumables spent, turning each used currency into an item
 * key through ConsumableMapper and pairing it with its amount. An empty input list gives an empty
 * items array.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvotor.Sylania.Inventory.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.PowerUps.Infraestructure.Request
{
    public class ConsumablesRequest
    {
        [JsonProperty("items")]
        public List<ConsumableRequest> Consumables;
        
        public ConsumablesRequest( )
        {
        }

        public static ConsumablesRequest ToConsumablesRequest(List<ConsumableUsed> consumablesUsed)
        {
            var consumableMapper = new ConsumableMapper();
            // A currency with no key makes the mapper throw, so the whole request fails.
            var consumables = consumablesUsed
                .Select(consumable => new ConsumableRequest { Item = consumableMapper.MapToKey(consumable.Currency), Amount = consumable.Amount })
                .ToList();
            return new ConsumablesRequest
            {
                Consumables = consumables
            };
        }
    }
    
    public class ConsumableRequest 
    {
        [JsonProperty("item")]
        public string Item;
        
        /// <summary>
        /// Populate fills in 1 only when deserialized JSON has no amount; an instance built in code
        /// starts at 0.
        /// </summary>
        [JsonProperty("amount", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(1)]
        public int Amount;
    }
}
