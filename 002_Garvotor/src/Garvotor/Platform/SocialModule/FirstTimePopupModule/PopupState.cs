namespace Garvotor.Platform.SocialModule.FirstTimePopupModule
{
    /// <summary>
    /// The saved mark that the popup of this id has been shown.
    /// </summary>
    public class PopupState
    {
        public PopupState(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
