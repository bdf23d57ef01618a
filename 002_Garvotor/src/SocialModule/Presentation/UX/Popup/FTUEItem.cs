namespace SocialModule.Presentation.UX.Popup
{
    /// <summary>
    /// One benefit line of the first-time popup: its text and the name of its icon sprite.
    /// </summary>
    public class FTUEItem
    {
        public FTUEItem(string text, string spriteName)
        {
            Text = text;
            SpriteName = spriteName;
        }

        public string Text { get; private set; }

        public string SpriteName { get; private set; }
    }
}
