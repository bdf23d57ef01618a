using SocialModule.Core.Infraestructure.Messages;
using SocialModule.Core.Infraestructure.Utils;
using UniRx;
using Xunit;

namespace Tests.SocialModule
{
    /// <summary>
    /// The social module's requests over its socket (WebSocketMessagesService): an answer is taken by the
    /// tracking id of its request.
    /// </summary>
    public class MessagesServiceTests
    {
        [Fact]
        public void AnAnswerThatComesBackAtOnceIsNotLost()
        {
            var socket = new AnsweringSocket();
            Response<object> answer = null;

            new WebSocketMessagesService(socket, new UUIDGenerator()).Send<object>(new Request("getClanByUserId", null))
                .Subscribe(response => answer = response);

            Assert.NotNull(answer);
            Assert.Equal("getClanByUserId", answer.type);
        }

        /// <summary>A server so near that its answer arrives while the request is being sent.</summary>
        private class AnsweringSocket : Socket
        {
            private readonly Subject<string> messages = new Subject<string>();

            public void Send(Request request)
            {
                messages.OnNext("{\"type\":\"" + request.type + "\",\"status\":\"SUCCESS\",\"trackingId\":\"" + request.trackingId + "\",\"body\":{}}");
            }

            public UniRx.IObservable<string> MessagesStream() { return messages; }
            public UniRx.IObservable<Unit> Connect(string url, string username, string password) { return Observable.ReturnUnit(); }
            public UniRx.IObservable<Unit> Reconnect() { return Observable.ReturnUnit(); }
            public UniRx.IObservable<Unit> CloseStream() { return new Subject<Unit>(); }
            public void Disconnect() { }
            public void ClearCache() { }
        }
    }
}
