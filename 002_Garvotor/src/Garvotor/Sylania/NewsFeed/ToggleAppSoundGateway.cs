/*
 * Starts and stops the app's sound through two calls.
 */
namespace Garvotor.Sylania.NewsFeed
{
    public interface ToggleAppSoundGateway
    {
        void Start();
        void Stop();
    }
}
