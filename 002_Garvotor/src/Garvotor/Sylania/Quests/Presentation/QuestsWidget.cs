/*
 * Quests entry widget that is shown with a State and optional remaining seconds, and can be
 * toggled active. It raises click, disable and update events.
 */
using System;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Quests.Presentation
{
    public interface QuestsWidget
    {
        event Action OnClick;
        event Action OnViewDisabled;
        event Action OnViewUpdate;

        IObservable<Unit> Show(State widgetState, Maybe<long> remainingSeconds);
        void SetActive(bool areQuestsEnabled);
    }

    /// <summary>
    /// Widget states passed to Show; Locked is the enum's default value.
    /// </summary>
    public enum State
    {
        Locked,
        Available,
        LockedFeature,
        Collect
    }
}
