/*
 * Lists the two ways a roulette can turn; Clockwise, the first member, is the enum's default
 * value.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model
{
    public enum SpinDirection
    {
        Clockwise,
        Anticlockwise
    }
}
