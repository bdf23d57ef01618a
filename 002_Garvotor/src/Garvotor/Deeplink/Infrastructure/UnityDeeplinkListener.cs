using Garvotor.Deeplink.Domain;
using UnityEngine;

namespace Garvotor.Deeplink.Infrastructure
{
    /// <summary>
    /// Receives the links the platform sends to this object by name, and hands them to the deeplink routes.
    /// </summary>
    public class UnityDeeplinkListener : MonoBehaviour, IDeeplinkListener
    {
        private Domain.Deeplink deeplink;

        public void Initialize(Domain.Deeplink deeplink)
        {
            this.deeplink = deeplink;
        }

        public void OnDeeplinkReceived(string deeplinkUri)
        {
            deeplink.Handle(deeplinkUri);
        }
    }
}
