/*
 * Describes a try-again modal raising play, close, dispose and open events, the last carrying a
 * Challenge, and exposing its minishop widget and an observable close.
 */
using System;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation.Modals
{
    public interface StreaksModeTryAgainModal
    {
        event Action OnPlay;
        event Action OnClose;
        event Action OnDispose;
        event Action<Challenge> OnOpen;

        MinishopWidget GetMinishopWidget();
        IObservable<Unit> Close();
    }
}
