using Quadevel.Core.Infrastructure.Events;
using static Garvotor.Utils.Log;
using SocialModule.Core.Infraestructure.Clan;

namespace SocialModule.Core.Infraestructure.Chat
{
    /// <summary>
    /// Settings for the chat service; they are set only from inside this assembly, for example by
    /// QuadeVelFactory.
    /// </summary>
    public class QuadeVelConfiguration
    {
        public string AppCode { get; internal set; }

        public IQuadeVelEvents EventTracker { get; internal set; }

        public string Server { get; internal set; }

        public State LogState { get; internal set; }
        
        public QuadeVelInternetNotifier InternetNotifier { get; internal set; }
    }
}
