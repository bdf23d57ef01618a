/*
 * Maps the UnityQuestionWidget type to the prefab name "QuestionWidget", built once and returned
 * by the internal accessor; the class is internal, so only its own assembly can read the mapping.
 */
using System;
using Garvotor.Collections;
using Garvotor.Sylania.QuestionDisplay.UnityDelivery.Widgets;

namespace Garvotor.Sylania.QuestionDisplay.Infrastructure.Providers
{
    internal static class PrefabsProvider
    {
        private static readonly Map<Type, string> PrefabsMapping = Map.ToMap<Type, string>
        (
            new System.Collections.Generic.Dictionary<Type, string>
            {
                {typeof(UnityQuestionWidget), "QuestionWidget"}
            }
        );

        internal static Map<Type, string> ProvidePrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
