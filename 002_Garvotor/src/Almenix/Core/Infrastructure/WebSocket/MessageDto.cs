/*
 * Base class for outgoing messages. Each subclass supplies its wire type name through GetType.
 */
using System;

namespace Almenix.Core.Infrastructure.WebSocket
{
    [Serializable]
    public abstract class MessageDto
    {
        public abstract string GetType();
        


    }
}
