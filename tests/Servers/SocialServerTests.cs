using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Connection;
using Almenix.Core.Infrastructure.Emblems;
using Almenix.Core.Infrastructure.WebSocket;
using Almenix.Infrastructure.Countries;
using Garvotor.Platform.WebSockets;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Servers
{
    /// <summary>
    /// The clan actions against the social server stand-in (stubs/SocialServer) on a free port,
    /// over the project's NormalWebSocket.
    /// </summary>
    public class SocialServerTests
    {
        [Fact]
        public void AClanCreatedOnTheSocialServerIsFoundBySearchingItsName()
        {
            FrameLoop.Reset();
            int port = FreePort();
            using (var server = new SocialServer.WebSocketServer(port))
            {
                server.Start();
                var socket = new NormalWebSocket().Config("ws://127.0.0.1:" + port + "/");
                socket.Connect("me", "secret");
                RunFramesUntil(() => socket.IsConnected);
                UserConfigurations.LoggedUserId = "me";
                var clanService = new WebSocketClanService(new SocketMessages(socket));
                var mapClan = new MapClan(new LocalizedResourcesCountryService(), new InMemoryEmblemService());
                var create = new CreateClan(clanService, new InMemoryUserClanRepository(), mapClan, new Subject<ClanEvent>());
                Clan created = null;
                IList<ClanModel> found = null;

                create.Execute(new CreateClanRequest { Name = "Night Owls", EmblemId = "Emblem3", LocationId = "es" })
                    .Subscribe(clan => created = clan);
                RunFramesUntil(() => created != null);
                new SearchClan(clanService, new InMemoryClanListRepository()).Execute(new SearchCondition { name = "owls" })
                    .Subscribe(clans => found = clans);
                RunFramesUntil(() => found != null);

                Assert.Equal("Night Owls", created.Name);
                Assert.Equal(new[] { created.Id }, found.Select(c => c.GetId()));
                Assert.Equal(1, found[0].GetMembersAmount().Value);
                socket.Disconnect();
            }
        }

        /// <summary>
        /// The clan services' messages as the social module puts them on its socket: each request
        /// { type, trackingId, body } waits for the answer with its trackingId.
        /// </summary>
        private class SocketMessages : MessagesService
        {
            private readonly NormalWebSocket socket;

            public SocketMessages(NormalWebSocket socket)
            {
                this.socket = socket;
            }

            public UniRx.IObservable<bool> GetConnectionObservable()
            {
                return Observable.Return(socket.IsConnected);
            }

            public UniRx.IObservable<T> Send<T>(MessageDto message)
            {
                string trackingId = Guid.NewGuid().ToString();
                string request = new JObject { ["type"] = message.GetType(), ["trackingId"] = trackingId, ["body"] = JObject.FromObject(message) }.ToString();
                return socket.MessageStream.Select(response => JObject.Parse(response.Data))
                    .Where(response => (string)response["trackingId"] == trackingId)
                    .First()
                    .Select(response => (string)response["status"] == "SUCCESS"
                        ? response["body"].ToObject<T>()
                        : throw new InvalidOperationException(response["body"].ToString()))
                    .DoOnSubscribe(() => socket.Send(request));
            }

            public UniRx.IObservable<T> ObserveEvents<T>(string type)
            {
                return socket.MessageStream.Select(response => JObject.Parse(response.Data))
                    .Where(response => (string)response["type"] == type)
                    .Select(response => response["body"].ToObject<T>());
            }

            public bool IsConnected()
            {
                return socket.IsConnected;
            }
        }

        private static void RunFramesUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.ElapsedMilliseconds < 20000, "timed out");
                FrameLoop.RunFrame();
                Thread.Sleep(5);
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
