/*
 * Font family slots: primary, secondary and two custom ones.
 */
namespace Chameleon
{
    public enum FontType
    {
        Primary,
        Secondary,
        Custom1,
        Custom2
    }
}
