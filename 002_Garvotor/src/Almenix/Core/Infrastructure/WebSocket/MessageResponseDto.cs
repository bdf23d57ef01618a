/*
 * Empty class with no members. Only its type can be referenced.
 */
namespace Almenix.Core.Infrastructure.WebSocket
{
    public class MessageResponseDto
    {
    }
}
