/*
 * Converts a response into a GameTypeConfig domain value.
 */
using Garvotor.Sylania.Events.Core.Domain.Mechanics;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public interface GameTypeConfigResponse
    {
        GameTypeConfig ToGameTypeConfig();
    }
}
