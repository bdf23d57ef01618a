/*
 * Tells whether a level's image is held in local resources.
 */
namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    public interface ILevelImageLoaderConfiguration
    {
        bool IsInLocalResources(int levelNumber);
    }
}
