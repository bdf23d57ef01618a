/*
 * Sends a plain text message through the implementing sharing channel.
 */
namespace Garvotor.Sylania.Home.Infrastructure
{
    public interface Share
    {
        void Text(string message);
    }
}
