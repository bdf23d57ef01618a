using Garvotor.Translation;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Tooltip
{
    /// <summary>
    /// Holds the game's tooltip and the translator for its texts, set once by the start.
    /// </summary>
    public static class TooltipViewProvider
    {
        private static TooltipView tooltipView;
        private static Translator translator;

        public static void Init(TooltipView view, Translator textTranslator)
        {
            tooltipView = view;
            translator = textTranslator;
        }
    }
}
