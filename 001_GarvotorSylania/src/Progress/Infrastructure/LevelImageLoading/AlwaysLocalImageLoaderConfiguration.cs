/*
 * Configuration that makes LevelImageLoader take every level from bundled local resources and
 * never from the remote loader.
 */
namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public class AlwaysLocalImageLoaderConfiguration : ILevelImageLoaderConfiguration
    {
        public bool IsInLocalResources(int levelNumber)
        {
            return true;
        }
    }
}
