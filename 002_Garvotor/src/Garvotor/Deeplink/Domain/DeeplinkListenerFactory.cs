using Garvotor.Deeplink.Infrastructure;
using UnityEngine;

namespace Garvotor.Deeplink.Domain
{
    /// <summary>
    /// Puts the listener the platform sends links to on a kept object of the scene.
    /// </summary>
    public static class DeeplinkListenerFactory
    {
        public const string ListenerName = "DeeplinkListener";

        public static IDeeplinkListener Create(Deeplink deeplink)
        {
            var listenerObject = new GameObject(ListenerName);
            Object.DontDestroyOnLoad(listenerObject);
            var listener = listenerObject.AddComponent<UnityDeeplinkListener>();
            listener.Initialize(deeplink);
            return listener;
        }
    }
}
