namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    /// <summary>
    /// The states a power-up button of the question screen is put in: Active lets it be pressed.
    /// </summary>
    public static class PowerUpWidget
    {
        public enum State
        {
            Active,
            Inactive
        }
    }
}
