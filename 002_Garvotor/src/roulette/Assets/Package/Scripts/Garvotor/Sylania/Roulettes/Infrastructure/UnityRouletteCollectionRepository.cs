/*
 * Persists each user's collection as a JSON string in Unity PlayerPrefs, under a fixed prefix plus
 * the user id. Save maps each Roulette to a RouletteJson and serializes the wrapper. Reads
 * deserialize the string, map entries back through Roulette.Create and rebuild a
 * RoulettesCollection, whose constructor re-checks the single active entry. Every read builds
 * fresh objects, so changes to a found collection reach storage only through Save.
 */
using System.Collections.Generic;
using System.Linq;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain;
using roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Core.Domain.Repositories;
using Functional.Maybe;
using Newtonsoft.Json;

using UnityEngine;
using UniRx;

namespace roulette.Assets.Package.Scripts.Garvotor.Sylania.Roulettes.Infrastructure
{
    public class UnityRouletteCollectionRepository : RoulettesCollectionRepository
    {
        private const string Key = "roulette_collection_user_";

        public IObservable<Maybe<RoulettesCollection>> FindFor(long userId)
        {
            if (ExistRoulettesCollectionFor(userId))
            {
                // Lookup and deserialization run before Observable.Return, so a parse or
                // validation exception is thrown from FindFor directly instead of reaching
                // subscribers as an error.
                return Observable.Return(GetRoulettesCollectionFor(userId));
            }

            return Observable.Return(Maybe<RoulettesCollection>.Nothing);
        }

        public IObservable<RoulettesCollection> FindOrThrow(long userId)
        {
            if (ExistRoulettesCollectionFor(userId))
            {
                // Value is read without a check; the key test above means
                // GetRoulettesCollectionFor returns a Maybe that holds a collection.
                return Observable.Return(GetRoulettesCollectionFor(userId).Value);
            }

            return Observable.Throw<RoulettesCollection>(new RouletteCollectionNotFoundException());
        }


        public IObservable<RoulettesCollection> Save(long userId, RoulettesCollection rouletteCollection)
        {
            var roulettes = rouletteCollection.GetRoulettes().Select(roulette => new RouletteJson(roulette)).ToList();
            var jsonObject = new RoulettesCollectionJson(roulettes);

            string jsonString = JsonConvert.SerializeObject(jsonObject);

            string key = GetKeyFor(userId);
            // Written when Save is called, replacing any earlier string under the key; the emitted
            // value is the same collection instance passed in.
            PlayerPrefs.SetString(key, jsonString);
            return Observable.Return(rouletteCollection);
        }

        private bool ExistRoulettesCollectionFor(long userId)
        {
            var result = PlayerPrefs.HasKey(GetKeyFor(userId));
            return result;
        }

        private Maybe<RoulettesCollection> GetRoulettesCollectionFor(long userId)
        {
            var key = GetKeyFor(userId);
            if (!PlayerPrefs.HasKey(key))
                return Maybe<RoulettesCollection>.Nothing;

            RoulettesCollectionJson rouletteCollectionJson =
                JsonConvert.DeserializeObject<RoulettesCollectionJson>(PlayerPrefs.GetString(key));

            var roulettes = MapTo(rouletteCollectionJson.Roulettes);
            // Throws InvalidArgumentException if the stored entries do not contain exactly one
            // active roulette.
            var rouletteCollection = new RoulettesCollection(roulettes);
            return rouletteCollection.ToMaybe();
        }

        private List<Roulette> MapTo(List<RouletteJson> rouletteJsons)
        {
            return rouletteJsons.Select(rouletteJson => Roulette.Create(rouletteJson.Id, rouletteJson.IsActive, rouletteJson.Order)).ToList();
        }

        private string GetKeyFor(long userId)
        {
            // User 42 maps to the key "roulette_collection_user_42".
            return Key + userId;
        }
    }

    public class RoulettesCollectionJson
    {
        [JsonProperty("roulettes")]
        public List<RouletteJson> Roulettes;

        /// <summary>
        /// Parameterless constructor for Json.NET, which fills the field from the JSON "roulettes"
        /// property.
        /// </summary>
        public RoulettesCollectionJson()
        {
        }

        public RoulettesCollectionJson(List<RouletteJson> roulettesJson)
        {
            Roulettes = roulettesJson;
        }
    }

    public class RouletteJson
    {
        [JsonProperty("id")]
        public string Id;

        [JsonProperty("isActive")]
        public bool IsActive;

        [JsonProperty("order")]
        public int Order;

        public RouletteJson()
        {
        }

        public RouletteJson(Roulette roulette)
        {
            Id = roulette.Id;
            IsActive = roulette.IsActive;
            Order = roulette.Order;
        }
    }
}
