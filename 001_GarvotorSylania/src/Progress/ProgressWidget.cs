/*
 * Runs a progress update from an inventory subscription and emits a Result. Level changes are
 * reported through an event.
 */
using System;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Progress{
    public interface ProgressWidget{
        event Action<int> OnLevelUpdate;
        IObservable<Result> PerformUpdate(Subscription<Unit> inventorySubscription);
        GameObject GetTutorialSpotlight();
    }
}
