/*
 * Builds a clan info header score block from a configurable or default prefab. It fills the
 * block's scores, attaches it under the given parent, scales and stretches it to fit, and
 * activates it last.
 */
using System.Collections.Generic;
using Almenix.Core.Configurations;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;

namespace Clans.Items
{
    public static class InfoClanHeaderScoreFactory
    {
        private const string DefaultResourceName = "Clans/Items/InfoClanHeaderScoreDefault";

        public static void Provide(RectTransform parent, IEnumerable<long> scores)
        {
            var resourceName = Configuration.InfoClanHeaderScore.OrElse(DefaultResourceName);

            var prefab = Object.Instantiate(Resources.Load<GameObject>(resourceName));

            // The prefab root must carry InfoClanHeaderScoreController; a missing component leaves
            // GetComponent returning null.
            prefab.GetComponent<InfoClanHeaderScoreController>().SetScoreList(scores);
            prefab.transform.SetParent(parent);

            prefab.ScaleOne();
            prefab.Stretch();

            // Activation comes last, so the object is first enabled only after its scores and
            // layout are set.
            prefab.SetActive(true);
        }
    }
}
