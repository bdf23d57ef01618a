/*
 * Maps each piggy bank view type to the prefab name used for it. The map is built once in the
 * static constructor, and every call returns that same instance.
 */
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.PiggyBank.UnityDelivery;

namespace Garvotor.Sylania.PiggyBank.Providers
{
    internal static class PiggyBankPrefabsProvider
    {
        private static readonly Map<Type, string> PrefabsMapping;

        static PiggyBankPrefabsProvider()
        {
            PrefabsMapping = new Dictionary<Type, string>
            {
                {typeof(UnityPiggyBankMainView), "PiggyBankScreen"},
                {typeof(UnityPiggyBankRulesView), "PopUpPiggyBankRules"}
            }.ToMap();
        }

        internal static Map<Type, string> ProvidePiggyBankPrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
