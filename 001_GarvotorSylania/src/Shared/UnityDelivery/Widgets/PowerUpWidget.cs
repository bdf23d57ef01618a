namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets
{
    /// <summary>
    /// One power-up button of the power-ups bar: its State says whether it can be pressed.
    /// </summary>
    public class PowerUpWidget
    {
        public enum State
        {
            Active,
            Inactive
        }
    }
}
