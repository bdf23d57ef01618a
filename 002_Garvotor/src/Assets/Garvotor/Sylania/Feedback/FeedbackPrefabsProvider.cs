/*
 * Maps the UnityFeedbackContainer type to the prefab name "FeedbackContainer" and hands that one
 * entry out through a static accessor.
 */
using System;
using Garvotor.Collections;
using Garvotor.Sylania.Feedback.UnityDelivery;

namespace Assets.Garvotor.Sylania.Feedback {
    public class FeedbackPrefabsProvider {
        
        /// <summary>
        /// Built once, when the class is first used; every call to ProvideQuestsPrefabsMapping
        /// returns this same Map instance.
        /// </summary>
        private static readonly Map<Type, string> PrefabsMapping = Map.ToMap<Type, string>
        (
            new System.Collections.Generic.Dictionary<Type, string> {
                {typeof(UnityFeedbackContainer), "FeedbackContainer"}
            }
        );

        internal static Map<Type, string> ProvideQuestsPrefabsMapping()
        {
            return PrefabsMapping;
        }
    }
}
