/*
 * States of the missions header: running timer, time ran out, or mission complete.
 */
namespace Garvotor.Sylania.Missions.UnityDelivery.Views
{
    public enum HeaderState
    {
        Timer,
        TimedUp,
        MissionComplete
    }
}
