/*
 * Emits time-to-next-item-request updates as DTOs from the infrastructure message layer.
 */
using UniRx;
using UnityEngine;
using ItemRequests.Core.Infrastructure.Message;

namespace ItemRequests.Core.Domain
{
    public interface ListenTimeToNextItemRequestCreationService
    {
        IObservable<TimeToNextItemRequestDto> GetTimeToNextItemRequestCreation();
    }
}
