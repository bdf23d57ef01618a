/*
 * Maps the news feed screen's view type to the prefab name "NewsFeedScreen"; NewsFeedModule.Init
 * hands this map to the navigator's RegisterPrefabs.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.NewsFeed.UnityDelivery;
using sylaniaMapPrefab = Garvotor.Collections.Map;

namespace Garvotor.Sylania.NewsFeed.Infrastructure.Provider
{
    public class NewsFeedPrefabsProvider
    {
        /// <summary>
        /// Built once when the class initializes, so every call returns the same map.
        /// </summary>
        private static readonly Map<Type, string> PrefabsMapping =
            sylaniaMapPrefab.ToMap(new Dictionary<Type, string>
            {
                {typeof(UnityNewsFeedView), "NewsFeedScreen"}
            });

        internal static Map<Type, string> ProvideNewsFeedPrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
