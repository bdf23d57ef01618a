/*
 * Implements request/response and event messaging on top of a Socket. Send stamps a new trackingId
 * on the request. On subscription it starts listening for the reply with that id and then sends.
 * It yields the first matching reply, turns a failure status into a ServerValidationException, and
 * times out after four seconds. ObserveEvents filters the same incoming stream by message type
 * instead of by tracking id.
 */
using SocialModule.Core.Infraestructure.Utils;
using System;
using UniRx;

namespace SocialModule.Core.Infraestructure.Messages
{
    public class WebSocketMessagesService : MessageService
    {
        private readonly Socket socket;
        private readonly UUIDGenerator uuidGenerator;

        public WebSocketMessagesService(Socket socket, UUIDGenerator uuidGenerator)
        {
            this.socket = socket;
            this.uuidGenerator = uuidGenerator;
        }

        public IObservable<Response<T>> Send<T>(Request request)
        {
            // Assigned when Send is called, not on subscription, so subscribing to the result
            // twice sends the same trackingId twice.
            request.trackingId = uuidGenerator.Next();

            // Sent once its answer is listened for: the answer may come back before a later subscription.
            return Observable.Create<Response<T>>(observer =>
            {
                var answer = GetSuccessResponseFor<T>(request).Subscribe(observer);
                socket.Send(request);
                return answer;
            });
        }

        private IObservable<Response<T>> GetSuccessResponseFor<T>(Request request)
        {
            // Every incoming frame is parsed, and only frames with this request's trackingId are
            // kept. A failed status becomes an error through ValidateResponse. First takes the
            // first match, and the whole wait errors with a TimeoutException if no matching reply
            // arrives within 4000 ms.
            return socket.MessagesStream()
                .Select(ParseMessage<T>)
                .Where(message => string.Equals(message.trackingId, request.trackingId))
                .SelectMany(message => ValidateResponse(message))
                .Select(response => (Response<T>) response)
                .First()
                .Single()
                .Timeout(TimeSpan.FromMilliseconds(4000));
        }

        private ServerResponse<T> ParseMessage<T>(string value)
        {
            ServerResponse<T> serverResponse = Serializer.Deserialize<ServerResponse<T>>(value);
            // Keeps the original text so that a failure can be parsed again with an error body
            // type.
            serverResponse.RawMessage = value;
            return serverResponse;
        }

        public IObservable<Response<T>> ObserveEvents<T>(string eventType)
        {
            // Matches the exact type string; status and trackingId are not checked, so failure
            // messages of that type are passed on too.
            Func<Response<T>, bool> predicate = (Response<T> eventMessage) => eventMessage.type.Equals(eventType);
            return socket.MessagesStream().Select(ParseMessage<T>).Select(response => (Response<T>) response)
                .Where(predicate);
        }

        private IObservable<ServerResponse<T>> ValidateResponse<T>(ServerResponse<T> response)
        {
            if (response.IsSuccess())
            {
                return Observable.Return(response);
            }

            // A non-success reply is parsed again from its raw text to read the error code and
            // description.
            return MapError<T>(response.RawMessage);
        }

        private IObservable<ServerResponse<T>> MapError<T>(string streamMessage)
        {
            try
            {
                // If parsing throws, including when the parsed body is null, the parse exception
                // is logged and sent as the error instead of a ServerValidationException.
                ServerResponse<ErrorBody> error = ParseMessage<ErrorBody>(streamMessage);
                return Observable.Throw<ServerResponse<T>>(
                    new ServerValidationException(error.body.code, error.body.error));
            }
            catch (Exception e)
            {
                SocialModuleLog.Error(this, "error parsing server error " + e.Message);
                return Observable.Throw<ServerResponse<T>>(e);
            }
        }

        /// <summary>
        /// Adds RawMessage to Response so that a reply can be parsed a second time with a different
        /// body type.
        /// </summary>
        private class ServerResponse<T> : Response<T>
        {
            public ServerResponse()
            {
            }

            public string RawMessage { get; set; }
        }

        /// <summary>
        /// Its error field becomes the exception's Description and its code field becomes Code.
        /// </summary>
        private class ErrorBody
        {
            public string error;
            public string code;

            public ErrorBody()
            {
            }
        }
    }
}
