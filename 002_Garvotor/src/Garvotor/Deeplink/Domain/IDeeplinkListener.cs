/*
 * Initialize receives a Deeplink object, and OnDeeplinkReceived is given each incoming URI as a
 * string.
 */
namespace Garvotor.Deeplink.Domain
{
    public interface IDeeplinkListener
    {
        void Initialize(Deeplink deeplink);
        void OnDeeplinkReceived(string deeplinkUri);
    }
}
