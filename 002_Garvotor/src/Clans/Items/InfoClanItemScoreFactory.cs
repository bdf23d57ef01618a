/*
 * Builds a clan info ranking row score from a configurable or default prefab. It configures the
 * scores, both user ids and the async match flag through the row's interface, then parents,
 * scales, stretches and activates the row.
 */
using System.Collections.Generic;
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Clans.Items
{
    public static class InfoClanItemScoreFactory
    {
        private const string DefaultResourceName = "Clans/Items/InfoClanItemScoreDefault";

        /// <summary>
        /// The flag defaults to false, so the async match option stays off unless a caller asks for
        /// it.
        /// </summary>
        public static void Provide(RectTransform parent, IEnumerable<long> scores, string loggedUserId, string targetUserId, bool enableAsyncMath = false)
        {
            var resourceName = Configuration.InfoClanItemScore.OrElse(DefaultResourceName);

            var prefab = Object.Instantiate(Resources.Load<GameObject>(resourceName));

            // Looked up by interface, so any component implementing InfoClanRankingItemScore on
            // the prefab root can serve.
            var controller = prefab.GetComponent<InfoClanRankingItemScore>();
            controller.Configure(scores, loggedUserId, targetUserId, enableAsyncMath);

            prefab.transform.SetParent(parent);

            prefab.ScaleOne();
            prefab.Stretch();

            prefab.SetActive(true);
        }
    }
}
