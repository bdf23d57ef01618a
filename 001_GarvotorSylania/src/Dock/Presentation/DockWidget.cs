/*
 * Navigation dock. Show takes the location to show and the previous one as a Maybe. OnNavigate
 * reports the chosen location. Badge counts are set per tab, and the games badge also takes an
 * already-seen flag.
 */
using Functional.Maybe;
using System;

namespace Garvotor.Sylania.Dock.Presentation
{
    public interface DockWidget
    {
        event Action<DockLocation> OnNavigate;
        event Action OnBackAction;

        void Show(DockLocation locationToShow, Maybe<DockLocation> previousLocation);
        void Hide();
        void ToggleButtonVisible(DockLocation button, bool visible);
        void SetGamesBadge(int count, bool alreadySeen);
        void SetTeamsBadge(int count);
        void SetShopBadge(int count);
    }
}
