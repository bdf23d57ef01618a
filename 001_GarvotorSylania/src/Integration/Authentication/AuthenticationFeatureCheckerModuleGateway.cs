/*
 * Answers the authentication module's one feature question, whether the existing user postulation
 * A/B test is on, by passing it straight to the application's feature checker. The gateway keeps
 * no state and adds no logic.
 */
using Garvotor.Sylania.Authentication.Core.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Authentication
{
    /// <summary>
    /// Answers the authentication module's feature questions from the application's feature
    /// checker.
    /// </summary>
    public class AuthenticationFeatureCheckerModuleGateway : AuthenticationFeatureCheckerGateway
    {
        private readonly FeatureChecker featureChecker;

        public AuthenticationFeatureCheckerModuleGateway(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        public bool IsAbTestingExistingUserPostulationEnabled()
        {
            return featureChecker.IsAbTestingExistingUserPostulationEnabled();
        }
    }
}
