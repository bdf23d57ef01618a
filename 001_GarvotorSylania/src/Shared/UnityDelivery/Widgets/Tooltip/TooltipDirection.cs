/*
 * Lists eight tooltip directions, four straight and four diagonal; Up is the enum's default value.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Tooltip
{
    public enum TooltipDirection
    {
        Up,
        Down,
        Left,
        Right,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight
    }
}
