/*
 * Keeps a pending Stocks tally in Unity PlayerPrefs as JSON under one key. Add reads the stored
 * tally, or a new empty one if the key is absent, adds to it and writes it back. Take reads the
 * tally and deletes the key, so the next Add or Take starts from an empty Stocks.
 */
using Garvotor.Sylania.Inventory.Core.Domain;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.Inventory.Core.Infrastructure
{
    public class UnityStocksRepository
    {
        private const string StocksKey = "Stocks";

        public void Add(Currency currency, int amount)
        {
            var stocks = Find();
            stocks.Add(currency, amount);
            Save(stocks);
        }

        public Stocks Take()
        {
            var stocks = Find();
            // Deleting the key right after reading makes Take a read-once hand-off: the returned
            // object no longer has any copy in storage.
            Clear();
            return stocks;
        }

        private Stocks Find()
        {
            if (PlayerPrefs.HasKey(StocksKey))
                return Load();
            return new Stocks();
        }

        private string SerializeStocks(Stocks stocks)
        {
            return JsonConvert.SerializeObject(stocks);
        }

        private void Save(Stocks stocks)
        {
            var serializedStocks = SerializeStocks(stocks);
            PlayerPrefs.SetString(StocksKey, serializedStocks);
        }

        private Stocks Load()
        {
            string stocks = PlayerPrefs.GetString(StocksKey);
            return JsonConvert.DeserializeObject<Stocks>(stocks);
        }

        private void Clear()
        {
            PlayerPrefs.DeleteKey(StocksKey);
        }
    }
}
