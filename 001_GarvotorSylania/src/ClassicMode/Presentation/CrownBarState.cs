/*
 * Fill states of the crown bar, from empty through charges to full; BoardView.SetCrownState takes
 * one.
 */
namespace Garvotor.Sylania.ClassicMode.Presentation
{
    public enum CrownBarState
    {
        Empty,
        EmptyWinningOneCrown,
        EmptyWinningTwoCrown,
        OneCharge,
        TwoCharges,
        Full
    }
}
