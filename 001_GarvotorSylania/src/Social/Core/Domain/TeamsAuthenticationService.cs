/*
 * Connects the current player to the teams authenticator using the value part of the stored
 * session string. When that string is not a single key=value pair, it reports a metric error
 * instead, and it does nothing when the player has no id.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;

namespace Garvotor.Sylania.Social.Core.Domain
{
    public class TeamsAuthenticationService
    {
        private readonly TeamsAuthenticator teamsAuthenticator;
        private readonly SessionStore sessionStore;
        private readonly PlayerDetails playerDetails;
        private readonly Metrics metrics;

        /// <summary>
        /// Leaves every dependency null.
        /// </summary>
        public TeamsAuthenticationService()
        {
        }

        public TeamsAuthenticationService(TeamsAuthenticator teamsAuthenticator, SessionStore sessionStore, PlayerDetails playerDetails,
            Metrics metrics)
        {
            this.teamsAuthenticator = teamsAuthenticator;
            this.sessionStore = sessionStore;
            this.playerDetails = playerDetails;
            this.metrics = metrics;
        }

        public virtual void Authenticate()
        {
            playerDetails.GetId().Do(userId =>
            {
                string sessionId = sessionStore.GetSession();

                // "sid=abc" splits into two parts and connects with "abc"; "abc" or "a=b=c" go to
                // the error branch.
                string[] values = sessionId.Split('=');
                if (values.Length != 2)
                {
                    metrics.GenericError("Cookie not set", "Error connecting with teams authenticator for userId: " + userId);
                }
                else
                {
                    teamsAuthenticator.Connect(userId, values[1]);
                }
            });
        }
    }
}
