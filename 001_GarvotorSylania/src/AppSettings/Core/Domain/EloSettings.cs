namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The Elo rating a player starts with.
    /// </summary>
    public class EloSettings
    {
        public readonly int Initial;

        public EloSettings(int initial)
        {
            Initial = initial;
        }
    }
}
