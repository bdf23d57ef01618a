/*
 * Declares a connection-lost popup view that starts from a connection status, enables or disables
 * retry, updates its text, shows success, and waits to reconnect using text from a caller-supplied
 * formatter.
 */
using SocialModule.Core.Infraestructure.Connection;
using System;

namespace SocialModule.Presentation.ConnectionLost
{
    public interface ConnectionLostPopupView
    {
        void Init(ConnectionStatus connectionStatus);
        void Destroy();
        void DisableRetryButton();
        void EnableRetryButton();
        void ShowSuccessConnection();
        void UpdateState(string text);
        void WaitReconnectState(int reconnectionTimeDelay, Func<int, string> textFormatter);
    }
}
