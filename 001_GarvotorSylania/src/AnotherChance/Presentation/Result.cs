namespace Garvotor.Sylania.AnotherChance.Presentation
{
    /// <summary>
    /// How an another chance offer ended: the chance was used (the question comes again), or the
    /// player let it go.
    /// </summary>
    public enum Result
    {
        Used,
        Dismissed
    }
}
