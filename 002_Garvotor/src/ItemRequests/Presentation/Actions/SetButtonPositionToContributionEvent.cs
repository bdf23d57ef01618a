using System;
using ItemRequests.Core.Domain;
using ItemRequests.Presentation.Repositories;
using UniRx;
using UnityEngine;

namespace ItemRequests.Presentation.Actions
{
    public class SetButtonPositionToContributionEvent
    {
        private readonly ContributeButtonPositionRepository repository;
        
        public SetButtonPositionToContributionEvent(ContributeButtonPositionRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Emits the event with the stored position for its request, or as it came when none is
        /// stored; a later Put replaces the position that is read.
        /// </summary>
        public IObservable<ContributionEvent> Execute(ContributionEvent contributionEvent)
        {
            return repository.Find(contributionEvent.GetContribution().ItemRequestId)
               .Select(pos => contributionEvent.SetTapPosition(pos.x, pos.y))
               .DefaultIfEmpty(contributionEvent);
        }
    }
}
