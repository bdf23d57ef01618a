/*
 * A single synchronous feature-flag query for the authentication module.
 */
namespace Garvotor.Sylania.Authentication.Core.Shared
{
    public interface AuthenticationFeatureCheckerGateway
    {
        bool IsAbTestingExistingUserPostulationEnabled();
    }
}
