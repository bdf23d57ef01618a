namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another chances used by gold in PlayerPrefs.
    /// </summary>
    public class UnityAnotherChanceUsesByGoldRepository : PlayerPrefsAnotherChanceUsesRepository
    {
        public UnityAnotherChanceUsesByGoldRepository() : base("another_chance_uses_by_gold")
        {
        }
    }
}
