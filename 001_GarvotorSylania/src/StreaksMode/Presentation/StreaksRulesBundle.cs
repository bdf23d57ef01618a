using Garvotor.Sylania.Shared.Presentation.Navigation;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    /// <summary>
    /// Opens the streaks rules modal; the rules take no parameters, so there is nothing to apply.
    /// </summary>
    public class StreaksRulesBundle : ViewBundle<StreaksRulesModal>
    {
        public void Apply(StreaksRulesModal view)
        {
        }
    }
}
