using System;

namespace Garvotor.Sylania.Authentication.Presentation
{
    /// <summary>
    /// The settings widget that unlinks the player's social account.
    /// </summary>
    public interface UnlinkAccountWidgetView
    {
        void Hide();
        void Show();

        event Action OnUnlink;
    }
}
