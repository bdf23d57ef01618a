/*
 * Adapts an InternetChecker to the InternetNotifier interface. Both the connection observable and
 * the current connected state pass straight through, with no caching or extra logic.
 */
using Garvotor.Sylania.Social.UnityDelivery;
using SocialModule.Core.Infraestructure.Connection;
using UniRx;

namespace Garvotor.Sylania.Social.Core
{
    public class SylaniaInternetNotifier : InternetNotifier
    {
        private readonly InternetChecker internetChecker;

        public SylaniaInternetNotifier(InternetChecker internetChecker)
        {
            this.internetChecker = internetChecker;
        }

        public IObservable<bool> GetConnectionObservable()
        {
            return internetChecker.GetConnectionObservable();
        }

        public bool IsConnected()
        {
            return internetChecker.HasInternet();
        }
    }
}
