/*
 * Adds an integer count of earned tickets.
 */
namespace Garvotor.Sylania.Missions.Core.Actions
{
    public interface AddTicketsGateway
    {
        void Execute(int ticketsEarned);
    }
}
