using Garvotor.Sylania.AdsConfig.Core.Action;

namespace Garvotor.Sylania.Shared.Core.Domain.IoC
{
    /// <summary>
    /// Reads the platform from the build's compilation symbols; a build for neither platform is
    /// neither.
    /// </summary>
    public class PlatformResolverByCompilationDirective : PlatformResolver
    {
        public bool IsAndroid()
        {
#if UNITY_ANDROID
            return true;
#else
            return false;
#endif
        }

        public bool IsIos()
        {
#if UNITY_IOS
            return true;
#else
            return false;
#endif
        }
    }
}
