using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Shared.Core.Domain.IoC
{
    /// <summary>
    /// Reads the environment from the app's version name, as ClientEnvironment does: a version
    /// without "RC" is production, any other is development.
    /// </summary>
    public class EnvironmentResolverByVersionName : EnvironmentResolver
    {
        public bool IsProduction()
        {
            return ClientEnvironment.IsProd();
        }

        public bool IsDevelopment()
        {
            return !IsProduction();
        }
    }
}
