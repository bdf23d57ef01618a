using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Quests.UnityDelivery;

namespace Garvotor.Sylania.Quests.Infrastructure.Provider
{
    /// <summary>
    /// The quests' screens and the prefab names the navigator loads them by.
    /// </summary>
    public static class QuestsPrefabsProvider
    {
        private static readonly Map<Type, string> PrefabsMapping = Map.ToMap(new Dictionary<Type, string>
        {
            { typeof(UnityQuestsView), "QuestsScreen" }
        });

        public static Map<Type, string> ProvideQuestsPrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
