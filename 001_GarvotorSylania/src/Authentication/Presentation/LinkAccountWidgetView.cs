/*
 * A link-account prompt that can be shown and hidden; OnLink reports the user's request to link.
 */
using System;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public interface LinkAccountWidgetView
    {
        void Hide();
        void Show();

        event Action OnLink;
    }
}
