using ItemRequests.Core.Domain;
using ItemRequests.Core.Infrastructure.Message;
using ItemRequests.Core.Utils;
using UniRx;

namespace ItemRequests.Core.Actions
{
    /// <summary>
    /// Stores when the logged user may ask again, as the social server tells it (the date in
    /// milliseconds of the local clock), and tells who waits on it.
    /// </summary>
    public class SaveTimeToNextItemRequestCreation : Startable
    {
        private readonly ListenTimeToNextItemRequestCreationService service;
        private readonly DateOfNextItemRequestRepository repository;
        private readonly IObserver<ItemRequestRemainingTimeChangedEvent> remainingTimeObserver;

        public SaveTimeToNextItemRequestCreation(ListenTimeToNextItemRequestCreationService service,
            DateOfNextItemRequestRepository repository, IObserver<ItemRequestRemainingTimeChangedEvent> remainingTimeObserver)
        {
            this.service = service;
            this.repository = repository;
            this.remainingTimeObserver = remainingTimeObserver;
        }

        public void Start()
        {
            service.GetTimeToNextItemRequestCreation().Subscribe(Save);
        }

        private void Save(TimeToNextItemRequestDto dto)
        {
            repository.Put(DateTimeHelper.NowInMillis() + dto.timeToNextItemRequestCreation);
            remainingTimeObserver.OnNext(new ItemRequestRemainingTimeChangedEvent(dto.timeToNextItemRequestCreation));
        }
    }
}
