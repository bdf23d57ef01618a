/*
 * Lists time units from seconds to days; Seconds, the first member, is the enum's default value.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public enum TimeMeasure {
        Seconds, Minutes, Hours, Days
    }
}
