using Garvotor.I18n;
using Garvotor.Platform.WebSockets;
using SocialModule.Core.Domain.Social;
using SocialModule.Core.Infraestructure.Connection;
using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Processors.Connection;
using SocialModule.Presentation.ConnectionLost;
using UniRx;
using UnityEngine;
using Xunit;
using static Tests.Helpers;

namespace Tests.SocialModule
{
    /// <summary>
    /// The connection lost popup over the social module's connection to the social server stand-in
    /// (stubs/SocialServer), listened to as SocialModule.Init listens, in the game's social popup container
    /// (shown, as the dock shows it): the server stopping shows it, the server back hides it.
    /// </summary>
    public class ConnectionLostPopupTests
    {
        [Fact]
        public void TheServerStoppingShowsThePopupAndItsReturnHidesIt()
        {
            FrameLoop.Reset();
            Provider.Flush();
            I18N.Init(new Tests.Chat.ConversationsTests.Texts());
            var container = UnityEngine.Object.Instantiate(Resources.Load<SocialModulePopupContainer>("SocialModulePopupContainer"));
            container.Present();
            var popups = container.GetPopupContainer();
            SocialFactory.SetPopupContainer(popups);
            int port = FreePort();
            var server = new global::SocialServer.WebSocketServer(port);
            server.Start();
            var socket = new MessageServiceSocket(new NormalWebSocket());
            var connection = new ConnectionService(socket, new PingServiceImpl(new WebSocketMessagesService(socket,
                    new global::SocialModule.Core.Infraestructure.Utils.UUIDGenerator())), Scheduler.ThreadPool, Scheduler.MainThread,
                Scheduler.MainThread, new Online());
            Provider.Set<ConnectionService>(connection);
            var listening = new ListenConnectionLost(connection.GetConnectionStatusObservable(),
                ConnectionLostPopupProvider.ProvideOnConnectionLostAction()).Start();
            connection.Connect("ws://127.0.0.1:" + port + "/", "app-1", "secret");
            RunFramesUntil(connection.IsConnected);
            Assert.Equal(0, popups.childCount);

            server.Dispose();
            RunFramesUntil(() => popups.childCount > 0);
            var popup = popups.GetChild(0).GetComponent<ConnectionLostPopupController>();
            Assert.Equal("TID_connecting", popup.StateText.text);
            FrameLoop.RunFrame();
            Assert.True(popup.gameObject.activeInHierarchy);

            server = new global::SocialServer.WebSocketServer(port);
            server.Start();
            RunFramesUntil(() => popup.StateText.text == "TID_connected");
            RunFramesUntil(() => popup == null);

            listening.Dispose();
            connection.Disconnect();
            server.Dispose();
        }
    }
}
