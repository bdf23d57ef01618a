using Garvotor.Sylania.AdsConfig.Core.Action;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.AdsConfig.Infrastructure
{
    /// <summary>
    /// The environment as ClientEnvironment reads it from the build: a development build, or else
    /// production.
    /// </summary>
    public class EnvironmentResolverByVersionName : EnvironmentResolver
    {
        public bool IsProduction()
        {
            return !IsDevelopment();
        }

        public bool IsDevelopment()
        {
            return ClientEnvironment.IsDev();
        }
    }
}
