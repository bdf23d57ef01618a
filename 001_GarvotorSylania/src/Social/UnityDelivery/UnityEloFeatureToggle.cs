/*
 * Each time it is enabled, shows or hides the linked object according to whether the Elo rating
 * feature is on.
 */
using UnityEngine;

namespace Garvotor.Sylania.Social.UnityDelivery
{
    public class UnityEloFeatureToggle : MonoBehaviour
    {
        public GameObject eloRelatedObject;

        private void OnEnable()
        {
            eloRelatedObject.SetActive(Shared.Core.Factories.InfrastructureFactory.FeatureChecker().IsEloRatingEnabled());
        }
    }
}
