/*
 * Message types, lower-case members numbered by declaration order.
 */
namespace Quadevel.Core.Domain.Messages
{
    public enum MessageType
    {
        normal, chat,groupchat,headline, error
    }
}
