using UniRx;

namespace SocialModule.Core.Infraestructure.Messages
{
    /// <summary>
    /// Requests to the social server and the events it sends.
    /// </summary>
    public interface MessageService
    {
        IObservable<Response<T>> Send<T>(Request request);

        IObservable<Response<T>> ObserveEvents<T>(string eventType);
    }
}
