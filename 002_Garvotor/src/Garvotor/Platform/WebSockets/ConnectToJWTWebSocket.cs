/*
 * Hands out a JwtWebSocket at once and connects it later. The account is fetched from the accounts
 * URL and retried on failure. It is then wrapped, with the connections URL and the retry interval,
 * in a JWTSocketReconnector, whose Connect opens the link.
 */
using System;
using Garvotor.Platform.Accounts;
using UniRx;
using UnityEngine;

namespace Garvotor.Platform.WebSockets
{
    public class ConnectToJWTWebSocket
    {
        private const float RECONNECTION_SECONDS_BETWEEN_RETRIES = 3f;

        private readonly string accountsUrl;
        private readonly string connectionsUrl;
        private readonly float reconnectionSecondsBetweenRetries;

        /// <summary>
        /// Both URLs are checked here, so an empty one throws ArgumentException before any request
        /// is made; the retry interval defaults to 3 seconds and is handed unchanged to each
        /// reconnector.
        /// </summary>
        public ConnectToJWTWebSocket(string accountsUrl, string connectionsUrl, float reconnectionSecondsBetweenRetries = RECONNECTION_SECONDS_BETWEEN_RETRIES)
        {
            this.accountsUrl = AssertAndReturnUrl(accountsUrl);
            this.connectionsUrl = AssertAndReturnUrl(connectionsUrl);
            this.reconnectionSecondsBetweenRetries = reconnectionSecondsBetweenRetries;
        }

        public JwtWebSocket Execute()
        {
            var socket = new JwtWebSocket();
            // OnErrorRetry with a delay logs each failed account request and resubscribes one
            // second later, with no retry limit, so the socket stays unconnected for as long as
            // the accounts call keeps failing.
            new GetAccount().Execute(accountsUrl)
                .OnErrorRetry(OnGetAccountErrorHandler(), TimeSpan.FromSeconds(1))
                .Select(account => MakeJWTReconnector(socket, account))
                .Do(reconnector => reconnector.Connect())
                .Subscribe();
            // The socket is returned before the account request completes, so callers cannot
            // assume it is connected yet.
            return socket;
        }

        private JWTSocketReconnector MakeJWTReconnector(JwtWebSocket socket, Account account)
        {
            return new JWTSocketReconnector(socket, account, connectionsUrl, reconnectionSecondsBetweenRetries);
        }

        private static string AssertAndReturnUrl(string url)
        {
            if(string.IsNullOrEmpty(url)) throw new ArgumentException("The provided cannot be null or empty");
            return url;
        }

        private static Action<Exception> OnGetAccountErrorHandler()
        {
            return ex =>
            {
                Debug.Log(ex.Message);
            };
        }
    }
}
