namespace Garvotor.Sylania.LuckySpin.Core.Domain
{
    /// <summary>
    /// Tracks spin count against availability; Spin records a spin and Reset starts the count over.
    /// </summary>
    public interface LuckySpinSpinsAvailablePolicy
    {
        bool HasNextSpinsAvailable();
        bool NoMoreSpinsAvailable();
        bool HasSpinAtLeastOnce();
        void Spin();
        void Reset();
        int SpinsAmount();
    }
}
