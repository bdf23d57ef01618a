using Garvotor.Sylania.AdsConfig.Core.Action;

namespace Garvotor.Sylania.AdsConfig.Infrastructure
{
    /// <summary>
    /// The platform the build was compiled for (UNITY_ANDROID, UNITY_IOS); neither elsewhere.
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
