/*
 * Popup that shows a description and returns the result as an observable. Variants show only OK,
 * omit the title, or take an optional title and auto-destroy flag.
 */
using System;
using Quadevel.Core.Domain.Events;
using UniRx;

namespace Quadevel.Presentation.Views
{

    public interface GenericPopup
    {
        IObservable<PopupResultEvent> ShowOnlyOk(string description);
        IObservable<PopupResultEvent> ShowWithoutTitle(string description, bool setAsAutoDestroyable = false);
        IObservable<PopupResultEvent> Show(string description, string title = "", bool setAsAutoDestroyable = false);
    }
}
