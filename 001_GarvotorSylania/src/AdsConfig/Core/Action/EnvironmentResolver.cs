namespace Garvotor.Sylania.AdsConfig.Core.Action
{
    /// <summary>
    /// Tells which environment (production or development) the game runs against.
    /// </summary>
    public interface EnvironmentResolver
    {
        bool IsProduction();
        bool IsDevelopment();
    }
}
