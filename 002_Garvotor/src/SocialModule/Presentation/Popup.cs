using System.Collections.Generic;
using SocialModule.Presentation.UX.Popup;
using UniRx;

namespace SocialModule.Presentation
{
    /// <summary>
    /// A popup with a title, a description, an accept button and optional benefit items; it tells
    /// how it was closed.
    /// </summary>
    public interface Popup
    {
        IObservable<PopupEvent> Show(string title, string description, string acceptButtonText, List<FTUEItem> items = null);
    }
}
