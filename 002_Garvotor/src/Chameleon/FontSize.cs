/*
 * Font size steps whose members carry explicit, ascending integer values.
 */
namespace Chameleon
{
    public enum FontSize
    {
        ONE = 24,
        TWO = 35,
        THREE = 40,
        FOUR = 42,
        FIVE = 44,
        SIX = 48,
        SEVEN = 52,
        EIGHT = 55,
        NINE = 60,
        TEN = 73
    }
}
