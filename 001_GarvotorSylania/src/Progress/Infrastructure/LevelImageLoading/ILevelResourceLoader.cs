namespace Garvotor.Sylania.Progress.Infrastructure.LevelImageLoading
{
    /// <summary>
    /// A source of level pictures (bundled or downloaded). LevelImageLoader holds each loader by
    /// its own class, so nothing is called through this interface.
    /// </summary>
    public interface ILevelResourceLoader
    {
    }
}
