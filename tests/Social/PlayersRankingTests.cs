/*
 * Wires the social module's ConnectionService to a socket that connects at once and to a fake
 * message service that records request types. It then asks GetUsersRankingItems for the friends
 * ranking. Before Connect, no rows arrive and no ranking request is sent. After Connect and two
 * frames, exactly one ranking request goes out, pings aside. The answer's rows become titles,
 * subtitles, scores and highlights, with the row of the logged user "me" highlighted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Configurations;
using UserClanDTO = Almenix.Core.Infrastructure.Clans.Rankings.UserClanDTO;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Ranking.Users;
using SocialModule.Core.Infraestructure.Rankings.Connection;
using SocialModule.Core.Processors.Connection;
using UniRx;
using UnityEngine;
using UsersRanking.Core.Actions;
using UsersRanking.Presentation;
using Xunit;
using static Tests.Helpers;

namespace Tests.Social
{
    /// <summary>
    /// The friends ranking as the social module reads it: asked once the social connection is up,
    /// rows mapped from the server's answer, the logged player's row highlighted. The server's
    /// answers come from an in-memory MessageService; the connection is the module's own
    /// ConnectionService over an in-memory socket.
    /// </summary>
    public class PlayersRankingTests
    {
        [Fact]
        public void TheFriendsRankingIsAskedWhenTheConnectionIsUpAndTheLoggedPlayerIsHighlighted()
        {
            FrameLoop.Reset();
            UserConfigurations.LoggedUserId = "me";
            // Every request other than ping gets this two-row answer.
            var server = new ServerMessages(request => new UsersRankingDto
            {
                items = new[] { Row("ann", "Ann", "120", "Owls"), Row("me", "Me", "90", "Foxes") }
            });
            var connection = new ConnectionService(new OpenSocket(), new PingServiceImpl(server), Scheduler.Immediate,
                Scheduler.MainThread, Scheduler.Immediate, new Online());
            var ranking = new FriendsRankingService(server, new UsersRankingConnectionService(connection));

            IList<RankingItem> rows = null;
            new GetUsersRankingItems(ranking).Execute().Subscribe(items => rows = items);
            // Subscribing alone sends nothing; the ranking service waits for the connection to be
            // up.
            Assert.Null(rows);
            Assert.DoesNotContain("getFriendsRanking", server.Types);

            // The URL and the credentials reach only OpenSocket, which ignores them and reports
            // success.
            connection.Connect("ws://127.0.0.1:1/social", "me", "secret");
            FrameLoop.RunFrames(2);

            // Pings are filtered out so that only the ranking request is counted; it must have
            // been sent exactly once.
            Assert.Equal(new[] { "getFriendsRanking" }, server.Types.Where(t => t != "ping"));
            Assert.Equal(new[] { "Ann", "Me" }, rows.Select(r => r.Title));
            Assert.Equal(new[] { "Owls", "Foxes" }, rows.Select(r => r.SubTitle));
            Assert.Equal(new[] { "120", "90" }, rows.Select(r => r.PrimaryScore));
            // Only the "me" row is highlighted, matching LoggedUserId.
            Assert.Equal(new[] { false, true }, rows.Select(r => r.Highlight));
        }

        /// <summary>
        /// Builds one ranking row; the score stays a string, and the clan's id and name both take
        /// the clan text.
        /// </summary>
        private static UserRankingDto Row(string id, string name, string score, string clan)
        {
            return new UserRankingDto
            {
                user = new UserDto { id = id, name = name, score = score },
                clan = new UserClanDTO { id = clan, name = clan }
            };
        }

        private class ServerMessages : MessageService
        {
            public readonly List<string> Types = new List<string>();
            private readonly Func<Request, object> answer;

            public ServerMessages(Func<Request, object> answer)
            {
                this.answer = answer;
            }

            /// <summary>
            /// Defer puts the recording and the answer inside the subscription. A ping gets
            /// default(T) as its body, because the answer function builds only ranking bodies. Any
            /// other request casts the answer to T, which throws if the types differ.
            /// </summary>
            public UniRx.IObservable<Response<T>> Send<T>(Request request)
            {
                // Sent on subscription, as the module's WebSocketMessagesService does.
                return Observable.Defer(() =>
                {
                    Types.Add(request.type);
                    var body = request.type == "ping" ? default(T) : (T) answer(request);
                    return Observable.Return(new Response<T> { type = request.type, status = "SUCCESS", body = body });
                });
            }

            public UniRx.IObservable<Response<T>> ObserveEvents<T>(string eventType)
            {
                // No server events ever arrive from this fake.
                return Observable.Empty<Response<T>>();
            }
        }

        /// <summary>
        /// Connect and Reconnect complete at once; the message stream and the close stream never
        /// emit, and Send ignores its request.
        /// </summary>
        private class OpenSocket : Socket
        {
            public UniRx.IObservable<Unit> Connect(string url, string username, string password) { return Observable.ReturnUnit(); }
            public UniRx.IObservable<Unit> Reconnect() { return Observable.ReturnUnit(); }
            public UniRx.IObservable<string> MessagesStream() { return new Subject<string>(); }
            public void Send(Request request) { }
            public UniRx.IObservable<Unit> CloseStream() { return new Subject<Unit>(); }
            public void Disconnect() { }
            public void ClearCache() { }
        }
    }
}
