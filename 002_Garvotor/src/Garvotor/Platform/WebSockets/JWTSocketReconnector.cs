/*
 * Reconnects a JWT-signed socket in three chained steps: it requests fresh connection details for
 * the account from the connections URL, configures the shared socket with them, then keeps calling
 * Connect on a timer until the socket reports it is open. The socket and the retry interval come
 * from the base reconnector, and only the account and URL are held here.
 */
using System;
using Garvotor.Platform.Accounts;
using Garvotor.Platform.Connections;
using UniRx;
using UnityEngine;

namespace Garvotor.Platform.WebSockets
{
    public class JWTSocketReconnector : WebSocketReconnector<JwtWebSocket>
    {
        private Account account;
        private string connectionsUrl;

        public JWTSocketReconnector(JwtWebSocket socket, Account account, string connectionsUrl, float timeBetweenRetries) : base(socket, timeBetweenRetries)
        {
            this.account = account;
            this.connectionsUrl = connectionsUrl;
        }

        protected override IObservable<Unit> Reconnect()
        {
            // Each details value configures the socket once and then starts its own connect loop.
            // The socket passed down the chain is the same instance as the field.
            return GetConnectionDetails()
                .SelectMany(details => {
                    return GetConfiguredSocket(details);
                })
                .SelectMany(_ => ConnectSocket(socket));
        }

        protected virtual IObservable<ConnectionDetails> GetConnectionDetails()
        {
            return new RequestConnectionDetails(connectionsUrl, account.accountId, account.accesskeyId, account.accesskeySecret)
                .Execute()
                .OnErrorRetry<ConnectionDetails, Exception>(OnGetConnectionDetailsErrorHandler(), TimeSpan.FromSeconds(1));
        }
        private IObservable<JwtWebSocket> GetConfiguredSocket(ConnectionDetails details)
        {
            return Observable.Return(ConfigAndReturnSocket(details));
        }

        private JwtWebSocket ConfigAndReturnSocket(ConnectionDetails details)
        {
            socket.Config(details);
            return socket;
        }

        private IObservable<Unit> ConnectSocket(JwtWebSocket jwtWebSocket)
        {
            // The first Connect runs one interval after subscription, not at once. For example,
            // with 5 seconds between retries, attempts run at 5, 10 and 15 seconds until
            // OpenStream emits, which completes the stream.
            return Observable.Interval(TimeSpan.FromSeconds(timeBetweenRetries)).
                Select(_ => jwtWebSocket).
                Do(s => s.Connect()).
                TakeUntil(socket.OpenStream).
                AsUnitObservable();
        }

        private static Action<Exception> OnGetConnectionDetailsErrorHandler()
        {
            return ex => {
                Debug.LogWarning(ex.Message); 
            };
        }
    }
}
