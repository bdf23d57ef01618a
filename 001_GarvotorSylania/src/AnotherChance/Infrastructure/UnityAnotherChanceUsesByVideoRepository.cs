namespace Garvotor.Sylania.AnotherChance.Infrastructure
{
    /// <summary>
    /// Counts the another chances used by video in PlayerPrefs.
    /// </summary>
    public class UnityAnotherChanceUsesByVideoRepository : PlayerPrefsAnotherChanceUsesRepository
    {
        public UnityAnotherChanceUsesByVideoRepository() : base("another_chance_uses_by_video")
        {
        }
    }
}
