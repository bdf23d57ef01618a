/*
 * Levels up to 18, the first three six-level stages, load locally, and later levels download.
 */
namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public class FirstThreeStagesLocalImageLoaderConfiguration : ILevelImageLoaderConfiguration
    {
        public bool IsInLocalResources(int levelNumber)
        {
            return levelNumber <= 18;
        }
    }
}
