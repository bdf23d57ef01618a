/*
 * Five text message kinds with explicit values 0 to 4; the names are lowercase as written, so
 * ToString yields them in that form.
 */
namespace Quadevel.Core.Domain.Messages.TextMessages
{
	public enum TextMessageType
    {
        normal = 0,
        chat = 1,
        groupchat = 2,
        headline = 3,
        error = 4,
    }
}
