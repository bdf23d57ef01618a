namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Widgets
{
    /// <summary>
    /// The slots of the older category wheel (Roulette), in the wheel's order: the crown, then the six
    /// categories.
    /// </summary>
    public enum RouletteSlot
    {
        Crown,
        Geography,
        Science,
        History,
        Sports,
        Arts,
        Entertainment
    }
}
