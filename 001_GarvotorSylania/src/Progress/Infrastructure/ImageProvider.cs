/*
 * Gives small and big progress textures for a level number and checks whether a stage number
 * exists.
 */
using Garvotor.Sylania.Progress.UnityDelivery.Widget;
namespace Garvotor.Sylania.Progress.Infrastructure
{
    public interface ImageProvider
    {
        IProgressTexture GetSmallTexture(int levelNumber);
        IProgressTexture GetBigTexture(int levelNumber);
        bool HasStage(int stageNumber);
    }
}
