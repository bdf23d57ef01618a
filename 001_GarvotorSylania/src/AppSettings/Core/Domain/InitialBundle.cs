namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// What a new player starts with.
    /// </summary>
    public class InitialBundle
    {
        public readonly int Gold;

        public InitialBundle(int gold)
        {
            Gold = gold;
        }
    }
}
