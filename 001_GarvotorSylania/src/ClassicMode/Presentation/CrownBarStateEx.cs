/*
 * Maps a charge count to a crown bar state: 1, 2 and 3 give one charge, two charges and full. Any
 * other value, such as 0, a negative number or 4, gives empty.
 */
namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public static class CrownBarStateEx
    {
        public static CrownBarState ToCrownState(this int charge)
        {
            switch (charge)
            {
                case 1:
                    return CrownBarState.OneCharge;
                case 2:
                    return CrownBarState.TwoCharges;
                case 3:
                    return CrownBarState.Full;
                default:
                    return CrownBarState.Empty;
            }
        }
    }
}
