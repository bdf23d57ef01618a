/*
 * Stores a contribute button's screen position under its item request id, so later contribution
 * events for that request can carry it.
 */
using ItemRequests.Presentation.Repositories;
using UniRx;
using UnityEngine;

namespace ItemRequests.Presentation.Actions
{
    public class SaveContributeButtonPosition
    {
        private readonly ContributeButtonPositionRepository repository;
        
        public SaveContributeButtonPosition(ContributeButtonPositionRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// The caller receives the repository's Put observable directly.
        /// </summary>
        public IObservable<Unit> Execute(string itemRequestId, Vector2 position)
        {
            return repository.Put(itemRequestId, position);
        }
    }
}
