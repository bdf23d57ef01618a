/*
 * Keeps the contribute-button positions in a dictionary for the life of the instance, and a write
 * replaces any earlier position for the same id.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace ItemRequests.Presentation.Repositories
{
    /// <summary>
    /// Where each request's contribute button was last seen on screen, by request id.
    /// </summary>
    public class InMemoryContributeButtonPositionRepository : ContributeButtonPositionRepository
    {
        private readonly Dictionary<string, Vector2> positions = new Dictionary<string, Vector2>();

        public IObservable<Unit> Put(string id, Vector2 position)
        {
            positions[id] = position;
            return Observable.ReturnUnit();
        }

        public IObservable<Vector2> Find(string id)
        {
            Vector2 position;
            // An unknown id completes with no value instead of failing, so subscribers must read
            // an empty stream as no known position.
            return positions.TryGetValue(id, out position) ? Observable.Return(position) : Observable.Empty<Vector2>();
        }
    }
}
