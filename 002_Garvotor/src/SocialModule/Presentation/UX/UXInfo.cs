namespace SocialModule.Presentation.UX
{
    /// <summary>
    /// What the player has seen of the social module's screens.
    /// </summary>
    public interface UXInfo
    {
        void IncrementScreenViews(UxScreen screen);
    }
}
