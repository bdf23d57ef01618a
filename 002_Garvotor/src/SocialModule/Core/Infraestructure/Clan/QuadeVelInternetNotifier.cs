/*
 * Adapts the social module's InternetNotifier to the chat library's InternetNotifier type,
 * forwarding both the connection observable and the IsConnected check unchanged to the wrapped
 * instance.
 */
using SocialModule.Core.Infraestructure.Connection;
using Quadevel.Core.Domain.Connections;
using UniRx;

namespace SocialModule.Core.Infraestructure.Clan
{
    public class QuadeVelInternetNotifier : Quadevel.Core.Domain.Connections.InternetNotifier
    {
        /// <summary>
        /// Wrapped notifier, supplied from SocialFactory when QuadeVelFactory builds this adapter.
        /// </summary>
        private readonly SocialModule.Core.Infraestructure.Connection.InternetNotifier internetNotifier;
        
        public QuadeVelInternetNotifier(SocialModule.Core.Infraestructure.Connection.InternetNotifier internetNotifier)
            {
                this.internetNotifier = internetNotifier;
            }
        public IObservable<bool> GetConnectionObservable()
        {
            return internetNotifier.GetConnectionObservable();
        }

        public bool IsConnected()
        {
            return internetNotifier.IsConnected();
        }
    }
}
