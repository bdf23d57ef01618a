/*
 * How a released item is put away: hidden or sent out of the screen.
 */
namespace Quadevel.Core.Utils
{
    public enum FreedomBehaviour
    {
        Hide,
        SendOutOfScreen
    }
}
