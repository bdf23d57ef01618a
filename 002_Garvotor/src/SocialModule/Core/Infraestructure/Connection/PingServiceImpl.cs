using SocialModule.Core.Infraestructure.Messages;
using UniRx;

namespace SocialModule.Core.Infraestructure.Connection
{
    /// <summary>
    /// Pings over the message service: a "ping" request answered by the server.
    /// </summary>
    public class PingServiceImpl : PingService
    {
        private const string PingType = "ping";
        private readonly MessageService messageService;

        public PingServiceImpl(MessageService messageService)
        {
            this.messageService = messageService;
        }

        public IObservable<Unit> Ping()
        {
            return messageService.Send<object>(new Request(PingType)).AsUnitObservable();
        }
    }
}
