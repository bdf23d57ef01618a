using UniRx;

namespace SocialModule.Core.Infraestructure.Messages
{
    /// <summary>
    /// The connection to the social server: open, reopen, close, send and read messages.
    /// </summary>
    public interface Socket
    {
        IObservable<Unit> Connect(string url, string username, string password);

        IObservable<Unit> Reconnect();

        IObservable<string> MessagesStream();

        void Send(Request request);

        IObservable<Unit> CloseStream();

        void Disconnect();

        void ClearCache();
    }
}
