/*
 * Lists the states a mission header can display.
 */
namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public enum HeaderState
    {
        Timer, 
        TimedUp, 
        MissionComplete,
    }
}
