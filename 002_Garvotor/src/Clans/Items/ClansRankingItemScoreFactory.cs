/*
 * Builds a ranking score tile. It loads the prefab named by configuration, or the default resource
 * path when none is configured, and instantiates it. It then hands it the scores, parents it under
 * the given transform, normalizes scale and stretch, and finally activates it.
 */
using System.Collections.Generic;
using Almenix.Core.Configurations;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Clans.Items
{
    public static class ClansRankingItemScoreFactory
    {
        private const string DefaultResourceName = "Clans/Items/ClansRankingItemScoreDefault";

        public static void Provide(IEnumerable<long> scores, RectTransform parent)
        {
            var resourceName = Configuration.ClanRankingItemScore.OrElse(DefaultResourceName);

            var prefab = Object.Instantiate(Resources.Load<GameObject>(resourceName));

            // The prefab root must carry a component implementing ClansRankingItemTile; scores are
            // set before parenting and activation.
            prefab.GetComponent<ClansRankingItemTile>().SetScoreList(scores);
            prefab.transform.SetParent(parent);

            // Scale and stretch are applied after SetParent, so they act in the parent's space.
            prefab.ScaleOne();
            prefab.Stretch();

            prefab.SetActive(true);
        }
    }
}
