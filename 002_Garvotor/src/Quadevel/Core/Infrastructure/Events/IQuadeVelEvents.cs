/*
 * Aggregate of all the event interfaces plus Init; IChatOptionEvents arrives by several paths but
 * is implemented once.
 */
using Quadevel.Core.Events;
using Quadevel.Core.Infrastructure.Conversations.Events;
using Quadevel.Core.Infrastructure.Messages.Events;

namespace Quadevel.Core.Infrastructure.Events
{
    public interface IQuadeVelEvents : IChatEvents, IConversationEvents, ICoreEvents, IChatOptionEvents, IErrorEvents
    {
        void Init();
    }
}
