/*
 * Maps bingo view types to prefab names; only UnityBingoQuestionView is registered, paired with
 * BingoQuestionScreen, and the same map instance is returned on every call.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Bingo.UnityDelivery;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    static class BingoPrefabsProvider
    {
        static readonly Map<Type, string> PrefabsMapping = new Dictionary<Type, string>
        {
            { typeof(UnityBingoQuestionView), "BingoQuestionScreen" },
        }.ToMap();

        internal static Map<Type, string> ProvidePrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
