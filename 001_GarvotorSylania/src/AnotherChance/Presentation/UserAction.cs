namespace Garvotor.Sylania.AnotherChance.Presentation
{
    /// <summary>
    /// What the player chose on the another chance modal.
    /// </summary>
    public enum UserAction
    {
        Gold,
        Video,
        Close
    }
}
