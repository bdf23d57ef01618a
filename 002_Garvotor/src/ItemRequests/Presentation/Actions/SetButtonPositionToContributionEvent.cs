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
        /// Emits the event only once the stored position for its request is found; a later Put
        /// replaces the position that is read.
        /// </summary>
        public IObservable<ContributionEvent> Execute(ContributionEvent contributionEvent)
        {
            return repository.Find(contributionEvent.GetContribution().ItemRequestId)
               .Select(pos => contributionEvent.SetTapPosition(pos.x, pos.y));
        }
    }
}
