/*
 * Dock destinations, used as keys for DockWidget navigation and button visibility.
 */
namespace Garvotor.Sylania.Dock.Presentation
{
    public enum DockLocation
    {
        Shop,
        Games,
        Home,
        Teams,
        Ranking
    }
}
