/*
 * Stores a contribute button's 2D position by id and finds it again, both asynchronously.
 */
using UnityEngine;
using UniRx;

namespace ItemRequests.Presentation.Repositories
{
    public interface ContributeButtonPositionRepository
    {
        IObservable<Unit> Put(string id, Vector2 position);
        IObservable<Vector2> Find(string id);
    }
}
