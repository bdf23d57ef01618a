/*
 * Sends a MoreDefinition as history.
 */
namespace Quadevel.Core.Domain.Messages
{
    public interface HistoryService
    {
        void Send(MoreDefinition history);
    }
}
