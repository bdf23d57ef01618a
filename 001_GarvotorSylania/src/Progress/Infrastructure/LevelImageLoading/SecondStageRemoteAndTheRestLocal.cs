namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    /// <summary>
    /// Levels 7 to 12 download and all others are bundled; at six per stage that is stage two
    /// remote.
    /// </summary>
    public class SecondStageRemoteAndTheRestLocal : ILevelImageLoaderConfiguration
    {
        public bool IsInLocalResources(int levelNumber)
        {
            return levelNumber < 7 || levelNumber > 12;
        }
    }
}
