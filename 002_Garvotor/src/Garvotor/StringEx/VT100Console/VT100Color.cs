/*
 * Terminal colours whose values are the VT100 colour digits 0 to 7; 9 selects the default colour.
 */
namespace Garvotor.StringEx.VT100Console
{
    public enum VT100Color
    {
        Black = 0,
        Red = 1,
        Green = 2,
        Yellow = 3,
        Blue = 4,
        Magenta = 5,
        Cyan = 6,
        Gray = 7,
        Default = 9
    }
}
