// Stands in for UnityEngine.UI.Text: the label's string and the settings the code gives it.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font { get; set; }

        public int fontSize { get; set; } = 14;

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }

        public bool supportRichText { get; set; } = true;

        public bool resizeTextForBestFit { get; set; }

        public int resizeTextMinSize { get; set; } = 10;

        public int resizeTextMaxSize { get; set; } = 40;

        public float lineSpacing { get; set; } = 1f;

        /// <summary>The width of the text on one line, measured with the font's glyphs (half the size wide each, see Font).</summary>
        public virtual float preferredWidth
        {
            get
            {
                var width = 0;
                var measure = font ?? new Font();
                foreach (var character in m_Text)
                {
                    CharacterInfo info;
                    measure.GetCharacterInfo(character, out info, fontSize);
                    width += info.advance;
                }
                return width;
            }
        }

        public HorizontalWrapMode horizontalOverflow { get; set; }

        public VerticalWrapMode verticalOverflow { get; set; }
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }
}
