// Stands in for Firebase Cloud Messaging (Firebase.Messaging). A registration token made from this run
// is handed to each TokenReceived handler on the next frame of the engine stand-in; no message can
// reach this machine.
using System;
using UnityEngine;

namespace Firebase.Messaging
{
    public class TokenReceivedEventArgs : EventArgs
    {
        internal TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
    }

    public static class FirebaseMessaging
    {
        private static readonly string RunToken = "standin-" + Guid.NewGuid().ToString("N");

        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                FrameLoop.Post(() => value(null, new TokenReceivedEventArgs(RunToken)));
            }
            remove
            {
            }
        }
    }
}
