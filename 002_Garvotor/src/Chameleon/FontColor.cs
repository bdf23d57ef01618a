namespace Chameleon
{
    /// <summary>
    /// Which of the style sheet's colours a text takes; KeepColor leaves the text's own colour.
    /// Parsed by name from a style's description.
    /// </summary>
    public enum FontColor
    {
        PrimaryText,
        Text,
        Accent,
        SecondaryText,
        PrimaryDarkText,
        CustomColor1,
        CustomColor2,
        CustomColor3,
        CustomColor4,
        CustomColor5,
        CustomColor6,
        KeepColor
    }
}
