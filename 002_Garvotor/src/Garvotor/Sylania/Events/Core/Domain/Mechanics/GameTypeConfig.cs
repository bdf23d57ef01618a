namespace Garvotor.Sylania.Events.Core.Domain.Mechanics
{
    /// <summary>
    /// The settings of a challenge's mechanic; each mechanic has its own config (TicTac5Config).
    /// </summary>
    public interface GameTypeConfig
    {
    }
}
