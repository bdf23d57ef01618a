/*
 * Bundle for the classic rules modal; its Apply leaves the given modal unchanged.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using Garvotor.Sylania.ClassicMode.Presentation;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery
{
    public class ClassicRulesBundle : ViewBundle<UnityClassicModeRulesModal>
    {
        public void Apply(UnityClassicModeRulesModal presenter)
        {
        }
    }
}
