/*
 * Debug page titled "General" that has no content and does nothing when opened.
 */
namespace Garvotor.Sylania.DevelopmentTools.DebugMenu.UnityView.Pages
{
    public class GeneralPage : DebugPage
    {
        public override string PageName => "General";
        public override void OnOpen()
        {
        }
    }
}
